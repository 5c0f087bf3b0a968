/*
 * Shows the level 6 number buttons, a timer label and controls that hide the digits. OnOpen clears
 * the timer label. FillIn binds one holder child to each Lv6Number and reports a number to
 * Procedure_Level6 as soon as it is pressed down. UpdateTimer writes the given seconds.
 * ShowAllNumber and HideAllNumber toggle each element's number text, and Animation pops elements
 * in from zero scale.
 */
using DG.Tweening;
using static Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel6Form : GameLevelForm
    {
        public HotFix_UIElement numberHolder;
        public HotFix_UIElement numberElementTemplate;
        public Text timerText;
        
        protected override void Awake()
        {
            base.Awake();
            numberHolder = Target.GetHotFix_UIElement("NumberHolder");
            numberElementTemplate = Target.GetHotFix_UIElement("NumberElement");
            // The timer text lookup uses ?., so a missing element leaves the field null;
            // UpdateTimer checks it before writing.
            timerText = Target.GetHotFix_UIElement("TimerText")?.GetComponent<Text>();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            // Clearing the label on each open keeps a previous run's time from showing until
            // UpdateTimer is first called.
            timerText.text = null;
        }

        public void FillIn(List<Lv6Number> lv6Numbers)
        {
            // The loop then reads child i for each entry, so afterwards the holder needs at least
            // lv6Numbers.Count children.
            Utility.Unity.ReorganizeChildCount(numberHolder.transform, numberElementTemplate.transform, lv6Numbers.Count);
            for (int i = 0; i < lv6Numbers.Count; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel6UIElement gle = ele.TargetInstance as GameLevel6UIElement;
                    if (gle != null)
                    {
                        gle.FillIn(lv6Numbers[i]);
                        // The number is sent on pointer down, not on click, so it registers at
                        // once even if the pointer then leaves the button. Up and exit only
                        // restore the scale.
                        EventTriggerListener.Get(gle.numberButton).onDown = (x) => 
                        {
                            Procedure_Level6.Instance.PressNumber(gle.Lv6Number);
                            gle.Target.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.25f);
                        };
                        EventTriggerListener.Get(gle.numberButton).onUp = (x) => gle.Target.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
                        EventTriggerListener.Get(gle.numberButton).onExit = (x) => gle.Target.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
                    }
                }
            }
        }

        public void UpdateTimer(int timer)
        {
            if (timerText)
            {
                // For example, timer 12 gives Time:12S.
                timerText.text=string.Format("Time:{0}S", timer);
            }
        }

        public void Animation()
        {
            for (int i = 0; i < numberHolder.transform.childCount; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel6UIElement gle = ele.TargetInstance as GameLevel6UIElement;
                    if (gle != null)
                    {
                        gle.Target.transform.localScale = Vector3.zero;
                        gle.Target.transform.DOScale(1f, 0.35f);
                    }
                }
            }
        }

        public void ShowAllNumber()
        {
            for (int i = 0; i < numberHolder.transform.childCount; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel6UIElement gle = ele.TargetInstance as GameLevel6UIElement;
                    if (gle != null)
                    {
                        // Only the number text is toggled; the element itself stays active.
                        gle.numberText.gameObject.SetActive(true);
                    }
                }
            }
        }

        public void HideAllNumber()
        {
            for (int i = 0; i < numberHolder.transform.childCount; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel6UIElement gle = ele.TargetInstance as GameLevel6UIElement;
                    if (gle != null)
                    {
                        gle.numberText.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}

/*
 * Shows the level 3 number buttons. FillIn binds one holder child to each Lv3Number and wires its
 * pointer events. Clicks go to Procedure_Level3, and the button shrinks while pressed. Animation
 * pops every child in from zero scale, so it runs after FillIn has filled the holder.
 */
using DG.Tweening;
using static Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel3Form : GameLevelForm
    {
        public HotFix_UIElement numberHolder;
        public HotFix_UIElement numberElementTemplate;

        protected override void Awake()
        {
            base.Awake();
            numberHolder = Target.GetHotFix_UIElement("NumberHolder");
            numberElementTemplate = Target.GetHotFix_UIElement("NumberElement");
        }

        public void FillIn(List<Lv3Number> lv3Numbers)
        {
            // After this call the loop reads child i for every entry, so the holder must have at
            // least lv3Numbers.Count children or GetChild throws.
            Utility.Unity.ReorganizeChildCount(numberHolder.transform, numberElementTemplate.transform, lv3Numbers.Count);
            for (int i = 0; i < lv3Numbers.Count; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel3UIElement gle = ele.TargetInstance as GameLevel3UIElement;
                    if (gle != null)
                    {
                        gle.FillIn(lv3Numbers[i]);
                        // ele and gle are declared inside the loop body, so each lambda keeps its
                        // own element rather than the last one.
                        EventTriggerListener.Get(gle.numberButton).onClick = (x) =>
                        {
                            // The sibling index is read at click time, so the easter egg 2 check
                            // follows the element's current position; index 4 is the fifth child.
                            Procedure_Level3.Instance.PressNumber(gle.Lv3Number);

                            //启动彩蛋
                            if (ele.transform.GetSiblingIndex() == 4)
                                GameManager.Instance.ActivationEgg(2, "身处中心总是事情多，假死特拉克皮剖");
                        };
                        // A press shrinks the button to 0.85 over 0.25 s. Release or leaving the
                        // button restores scale 1, so moving off the button while pressed does not
                        // leave it shrunk.
                        EventTriggerListener.Get(gle.numberButton).onDown = (x) => gle.Target.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.25f);
                        EventTriggerListener.Get(gle.numberButton).onUp = (x) => gle.Target.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
                        EventTriggerListener.Get(gle.numberButton).onExit = (x) => gle.Target.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
                    }
                }
            }
        }

        public void Animation()
        {
            for (int i = 0; i < numberHolder.transform.childCount; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel3UIElement gle = ele.TargetInstance as GameLevel3UIElement;
                    if (gle != null)
                    {
                        gle.Target.transform.localScale = Vector3.zero;
                        gle.Target.transform.DOScale(1f, 0.35f);
                    }
                }
            }
        }
    }
}

/*
 * Shows the level 5 number buttons and animates swaps between them. FillIn binds one holder child
 * to each Lv5Number and forwards clicks to Procedure_Level5. SwapPositionNumber slides two
 * elements into each other's place and then swaps their order in the hierarchy. Animation pops all
 * children in from zero scale.
 */
using DG.Tweening;
using static Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel5Form : GameLevelForm
    {
        public HotFix_UIElement numberHolder;
        public HotFix_UIElement numberElementTemplate;

        protected override void Awake()
        {
            base.Awake();
            numberHolder = Target.GetHotFix_UIElement("NumberHolder");
            numberElementTemplate = Target.GetHotFix_UIElement("NumberElement");
        }

        public void FillIn(List<Lv5Number> lv5Numbers)
        {
            Utility.Unity.ReorganizeChildCount(numberHolder.transform, numberElementTemplate.transform, lv5Numbers.Count);
            for (int i = 0; i < lv5Numbers.Count; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel5UIElement gle = ele.TargetInstance as GameLevel5UIElement;
                    if (gle != null)
                    {
                        gle.FillIn(lv5Numbers[i]);
                        // Each lambda captures the gle of its own loop pass, so a click reports
                        // that element's Lv5Number.
                        EventTriggerListener.Get(gle.numberButton).onClick = (x) => { Procedure_Level5.Instance.PressNumber(gle.Lv5Number); };
                    }
                }
            }
        }

        public void SwapPositionNumber(GameLevel5UIElement u1, GameLevel5UIElement u2, float duration)
        {
            if (u1 != null && u2 != null)
            {
                u1.TargetUIElement.transform.DOMove(u2.TargetUIElement.transform.position, duration);
                // Both targets are read before either tween runs, and the durations match, so u2's
                // tween finishing means both moves are done. Only then are sibling indices
                // swapped, so that child order matches the new positions.
                u2.TargetUIElement.transform.DOMove(u1.TargetUIElement.transform.position, duration).onComplete = () =>
                {
                    int s1 = u1.TargetUIElement.transform.GetSiblingIndex();
                    int s2 = u2.TargetUIElement.transform.GetSiblingIndex();
                    // Example: children [u1,a,b,u2] with s1=0 and s2=3. Moving u1 to 3 gives
                    // [a,b,u2,u1]; moving u2 to 0 gives [u2,a,b,u1], which is a true swap.
                    u1.TargetUIElement.transform.SetSiblingIndex(s2);
                    u2.TargetUIElement.transform.SetSiblingIndex(s1);
                };
            }
        }

        public void Animation()
        {
            for (int i = 0; i < numberHolder.transform.childCount; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel5UIElement gle = ele.TargetInstance as GameLevel5UIElement;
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

/*
 * Turns presses on the level 9 number buttons into four-way drags. Pointer down on a button stores
 * that element and the mouse position. Update waits for the left button to be released anywhere
 * and rounds the movement since the press to a direction. It then passes that direction, with the
 * element's Lv9Number, to Procedure_Level9.DragNumber. FillIn binds one holder child to each
 * Lv9Number, and Animation pops them in from zero scale.
 */
using DG.Tweening;
using static Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel9Form : GameLevelForm
    {
        public HotFix_UIElement numberHolder;
        public HotFix_UIElement numberElementTemplate;
        /// <summary>
        /// Element under the current press. It is set by onDown, cleared on the next release, and
        /// null when no press is pending.
        /// </summary>
        private GameLevel9UIElement m_CurDownNumber;
        /// <summary>
        /// Screen-space mouse position at pointer down, used as the start point of the drag.
        /// </summary>
        private Vector3 m_CurDownPosition;

        protected override void Awake()
        {
            base.Awake();
            numberHolder = Target.GetHotFix_UIElement("NumberHolder");
            numberElementTemplate = Target.GetHotFix_UIElement("NumberElement");
        }

        protected override void Update()
        {
            base.Update();

            //鼠标放开瞬间
            if (Input.GetMouseButtonUp(0))
            {
                // Release is read from Input rather than from the button's onUp, so a drag that
                // ends outside the button still counts.
                if (m_CurDownNumber != null)
                {
                    Vector3 deltaPos = Input.mousePosition - m_CurDownPosition;
                    // Only the four unit vectors below are acted on; any other result sends
                    // nothing. Screen y grows upward, so (0,1) means Up. For example, a release to
                    // the right of the press that rounds to (1,0) becomes Right.
                    Vector2 deltaDir = Utility.Vector.GetRoundDirection(deltaPos);
                    if (deltaDir == new Vector2(-1, 0))
                    {
                        Procedure_Level9.Instance.DragNumber(m_CurDownNumber.Lv9Number, Procedure_Level9.NumberDragDir.Left);
                    }
                    else if (deltaDir == new Vector2(1, 0))
                    {
                        Procedure_Level9.Instance.DragNumber(m_CurDownNumber.Lv9Number, Procedure_Level9.NumberDragDir.Right);
                    }
                    else if (deltaDir == new Vector2(0, 1))
                    {
                        Procedure_Level9.Instance.DragNumber(m_CurDownNumber.Lv9Number, Procedure_Level9.NumberDragDir.Up);
                    }
                    else if (deltaDir == new Vector2(0, -1))
                    {
                        Procedure_Level9.Instance.DragNumber(m_CurDownNumber.Lv9Number, Procedure_Level9.NumberDragDir.Down);
                    }

                    // This is cleared whether or not a direction matched, so one press yields at
                    // most one DragNumber call.
                    m_CurDownNumber = null;
                }
            }
        }

        public void FillIn(List<Lv9Number> lv9Numbers)
        {
            Utility.Unity.ReorganizeChildCount(numberHolder.transform, numberElementTemplate.transform, lv9Numbers.Count);
            for (int i = 0; i < lv9Numbers.Count; i++)
            {
                HotFix_UIElement ele = numberHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (ele)
                {
                    GameLevel9UIElement gle = ele.TargetInstance as GameLevel9UIElement;
                    if (gle != null)
                    {
                        gle.FillIn(lv9Numbers[i]);
                        // Pressing only records the drag start and shrinks the button; the move is
                        // decided on release in Update.
                        EventTriggerListener.Get(gle.numberButton).onDown = (x) => 
                        {
                            m_CurDownNumber = gle;
                            m_CurDownPosition = Input.mousePosition;
                            gle.Target.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.25f);
                        };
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
                    GameLevel9UIElement gle = ele.TargetInstance as GameLevel9UIElement;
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

/*
 * Sets up the level 2 form. After the shared level fill-in, a click on the optional element named
 * MouseCard activates easter egg 1 with a message. Without that card, no handler is attached.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel2Form : GameLevelForm
    {
        protected override void Awake()
        {
            base.Awake();
        }

        public override void FillInLevel(Level lv)
        {
            base.FillInLevel(lv);

            Image mouseImage = Target.GetHotFix_UIElement("MouseCard")?.GetComponent<Image>();
            if (mouseImage)
            {
                EventTriggerListener.Get(mouseImage).onClick = (x) =>
                {
                    //收集彩蛋
                    GameManager.Instance.ActivationEgg(1, "你的思维已经可以在各个次元来去自如了，真聪明！继续找到下个彩蛋吧");
                };
            }
        }
    }
}

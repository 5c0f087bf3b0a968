/*
 * Shows the first level's name with each 美 character wrapped in a link tag; clicking a link
 * activates egg 0 through GameManager with a congratulation message.
 */
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel1Form : GameLevelForm
    {
        protected override void Awake()
        {
            base.Awake();
        }

        public override void FillInLevel(Level lv)
        {
            base.FillInLevel(lv);
            var ht = HyperlinkText.Get(levelNameText);
            levelNameText = ht;
            ht.onClick = (x) => { GameManager.Instance.ActivationEgg(0, "恭喜你找到了彩蛋1，继续找下个彩蛋吧"); };
            // Replace covers every occurrence, so a level name without 美 gets no link and the egg
            // cannot be triggered.
            var content = CurLevel.levelName.Replace("美", string.Format("<link>{0}</link>", "美"));
            ht.text = content;
        }
    }
}

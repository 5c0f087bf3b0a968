/*
 * Level eight opens and fills GameLevel8Form, leads to Procedure_Level9, and reworks the
 * conclusion: a hidden link for egg 7, a picture for a correct answer, and replacement texts when
 * answer 3 was picked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static TotalOfNineShut_HotFix_Project.Procedure_Level9;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level8 : Procedure_Level
    {
        protected override System.Type NextLevelType => typeof(Procedure_Level9);

        public override void OnEnter()
        {
            base.OnEnter();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel8Form");
            if (ui)
            {
                GameLevel8Form gameLevel8Form = ui.TargetInstance as GameLevel8Form;
                if (gameLevel8Form != null)
                {
                    gameLevel8Form.FillInLevel(m_Level);
                };
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel8Form");
            ui.OnClose();           
        }

        protected override void LevelConclusion(ConclusionForm conclusionForm, Answer answer)
        {
            base.LevelConclusion(conclusionForm, answer);

            // When the conclusion contains one particular word, the text component is swapped for
            // a HyperlinkText and every occurrence of that word is wrapped in link tags; clicking
            // it closes the conclusion and activates egg 7.
            if (answer.conclusion.Contains("可爱"))
            {
                HyperlinkText hyperlinkText = HyperlinkText.Get(conclusionForm.text);
                // conclusionForm.text is reassigned so later writes, including the answer-3
                // messages below, go to the hyperlink component.
                conclusionForm.text = hyperlinkText;
                hyperlinkText.onClick = x =>
                {
                    conclusionForm.Target.OnClose();
                    GameManager.Instance.ActivationEgg(7, "恭喜你，找到的第八个彩蛋，还剩最后一个，继续吧");
                };
                string str = answer.conclusion.Replace("可爱", $"<link>{"可爱"}</link>");
                conclusionForm.text.text = str;
            }

            //图片
            if (m_Level.CheckAnswer(answer))
            {
                // Only a correct answer shows the Lv8Sprite image, sized to its native dimensions.
                conclusionForm.graphicImage.gameObject.SetActive(true);
                conclusionForm.graphicImage.sprite = Framework.Resource.GetSprite("Lv8Sprite");
                conclusionForm.graphicImage.SetNativeSize();
            }


            // With answer 3 chosen here, entries 0, 1 and 3 of GetAllLevels pick the text: if all
            // three also chose 3 the first message is used; the else test reduces to entry 0 or 1
            // chose 3, or entry 3 chose 3, so some but not all gives the second; none keeps the
            // normal conclusion.
            if(m_Level.selectedAnswerNumber == 3)
            {
                var levels = GameManager.Instance.GetAllLevels();
                if(levels != null)
                {
                    if (levels[0].selectedAnswerNumber == 3 &&
                        levels[1].selectedAnswerNumber == 3 &&
                        levels[3].selectedAnswerNumber == 3
                        )
                    {
                        conclusionForm.text.text = "求你了，别不知道了，我感觉我好像害了你~";
                    }
                    else if (!(levels[0].selectedAnswerNumber != 3 &&
                        levels[1].selectedAnswerNumber != 3)
                        || levels[3].selectedAnswerNumber == 3
                        )
                    {
                        conclusionForm.text.text = $"相信我，真的没有“不知道”的答案了，这是智力题，不是人性测试题";
                    }
                }
            }
        }
    }
}

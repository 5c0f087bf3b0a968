/*
 * Level seven opens and fills GameLevel7Form, leads to Procedure_Level8, and gives answer 3 a
 * special outcome.
 */
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level7 : Procedure_Level
    {
        protected override System.Type NextLevelType => typeof(Procedure_Level8);

        public override void OnEnter()
        {
            base.OnEnter();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel7Form");
            if (ui)
            {
                GameLevel7Form gameLevel7Form = ui.TargetInstance as GameLevel7Form;
                if (gameLevel7Form != null)
                {
                    gameLevel7Form.FillInLevel(m_Level);
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel7Form");
            ui.OnClose();
        }

        /// <summary>
        /// Answer 3 activates egg 6; when that call returns true the conclusion form is closed and
        /// the shared conclusion is skipped, and in every other case the shared conclusion runs.
        /// </summary>
        protected override void LevelConclusion(ConclusionForm conclusionForm, Answer answer)
        {
            int answerNumber = m_Level.GetAnswerNumber(answer);
            if (answerNumber == 3)
            {
                if (GameManager.Instance.ActivationEgg(6, "3、6、9、1，这样看的话，很明显，不同的是1"))
                {
                    conclusionForm.Target.OnClose();
                    return;
                }
            }

            base.LevelConclusion(conclusionForm, answer);
        }
    }
}

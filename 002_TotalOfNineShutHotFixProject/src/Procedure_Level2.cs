/*
 * Level two opens and fills GameLevel2Form like the other levels, leads to Procedure_Level3, and
 * changes one answer's feedback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level2 : Procedure_Level
    {

        protected override System.Type NextLevelType => typeof(Procedure_Level3);

        public override void OnEnter()
        {
            base.OnEnter();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel2Form");
            if (ui)
            {
                GameLevel2Form gameLevel2Form = ui.TargetInstance as GameLevel2Form;
                if (gameLevel2Form != null)
                {
                    gameLevel2Form.FillInLevel(m_Level);
                };
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel2Form");
            ui.OnClose();
        }

        /// <summary>
        /// Runs the shared conclusion first, then may overwrite its text: when answer 3 was picked
        /// here while the first level in GetAllLevels did not pick 3, a different message replaces
        /// the normal one.
        /// </summary>
        protected override void LevelConclusion(ConclusionForm conclusionForm, Answer answer)
        {
            base.LevelConclusion(conclusionForm, answer);

            if (m_Level.selectedAnswerNumber == 3)
            {
                var levels = GameManager.Instance.GetAllLevels();
                if (levels != null)
                {
                    if (levels[0].selectedAnswerNumber != 3)
                    {
                        conclusionForm.text.text = $"你很诚实，但我无法因此就放你过去~";
                    }
                }
            }
        }
    }
}

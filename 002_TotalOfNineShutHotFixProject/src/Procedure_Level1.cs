/*
 * Level one as a state: entry opens GameLevel1Form and fills it with this level's record, leaving
 * closes that form, and NextLevelType makes Procedure_Level2 the following level.
 */
using System;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level1 : Procedure_Level
    {
        protected override Type NextLevelType => typeof(Procedure_Level2);

        public override void OnEnter()
        {
            base.OnEnter();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel1Form");
            if (ui)
            {
                // The cast guards against a form whose instance is another type; in that case
                // nothing is filled.
                GameLevel1Form gameLevel1Form = ui.TargetInstance as GameLevel1Form;
                if (gameLevel1Form != null)
                {
                    gameLevel1Form.FillInLevel(m_Level);
                };
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel1Form");
            ui.OnClose();
        }
    }
}

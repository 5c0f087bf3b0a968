/*
 * Opens GameLevel4Form with the level data, closes it on leave, and names Procedure_Level5 as the
 * next level. After the base call, the LevelConclusion override can turn a keyword in the
 * conclusion into a clickable link that activates egg 3. When answer 3 is selected, it can also
 * replace the text depending on the answers given to levels 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Framework;
using UnityGameFramework.Runtime;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Unity.Mathematics;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level4 : Procedure_Level
    {
        protected override Type NextLevelType
        {
            get
            {
                return typeof(Procedure_Level5);
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            HotFix_UI formScript = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel4Form", AcquireObjectType.Build);

            if (formScript)
            {
                GameLevel4Form formClassScript = formScript.TargetInstance as GameLevel4Form;

                if (formClassScript != null)
                {
                    formClassScript.FillInLevel(m_Level);
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel4Form", AcquireObjectType.Build).OnClose();
        }

        protected override void LevelConclusion(ConclusionForm conclusionForm, Answer answer)
        {
            base.LevelConclusion(conclusionForm, answer);

            if(answer.conclusion.Contains("痛苦"))
            {
                // Replaces the form's text with a HyperlinkText obtained from it; clicking the
                // link closes the conclusion form and activates egg 3.
                HyperlinkText hyperlinkText = HyperlinkText.Get(conclusionForm.text);
                conclusionForm.text = hyperlinkText;
                hyperlinkText.onClick = x => {
                    conclusionForm.Target.OnClose();
                    GameManager.Instance.ActivationEgg(3, "快乐流星落，痛苦恒久远");
                };
                // Every occurrence of the keyword is wrapped in <link> tags.
                string text = answer.conclusion.Replace("痛苦", string.Format("<link>{0}</link>", "痛苦"));
                conclusionForm.text.text = text;
            }

            // Runs after the link step and overwrites the text when it matches. If both level 0
            // and level 1 had answer 3, one line is used; if exactly one did, the other line is
            // used; if neither did, the earlier text is kept. This branch needs at least two
            // levels in the list.
            if (m_Level.selectedAnswerNumber == 3)
            {
                List<Level> levels = GameManager.Instance.GetAllLevels();
                if(levels != null)
                {
                    if(levels[0].selectedAnswerNumber == 3 && levels[1].selectedAnswerNumber == 3)
                    {
                        conclusionForm.text.text = @"虽然你总是“不知道”，但...这次你好像真的对了";
                    }
                    else if(levels[0].selectedAnswerNumber == 3 || levels[1].selectedAnswerNumber == 3)
                    {
                        conclusionForm.text.text = @"虽然之前你选了“不知道”被指责，但这次你还是坚持选了“不知道”，你是个敢于打破规则的勇士";
                    }
                }
            }
        }
    }
}

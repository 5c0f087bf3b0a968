/*
 * Runs the end-of-game result screen, which has two pages shown one at a time: a transcript of the
 * levels and a list of eggs. Awake looks up child elements by name on Target and wires the
 * buttons. OnOpen resets to the transcript page, pops the panels in, shows the eggs button only
 * when every answer is right, and sets an evaluation line from the score. ChangePage switches
 * pages and refills the page it shows from GameManager through ShowTranscript or ShowEggs. Those
 * two methods resize a holder's children from a template and fill each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Framework;
using DG.Tweening;
using Unity.Mathematics;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameMainForm : UIForm
    {
        public HotFix_UIElement answer;
        public HotFix_UIElement answerHolder;
        public HotFix_UIElement answerElementTemplate;
        public HotFix_UIElement egg;
        public HotFix_UIElement eggHolder;
        public HotFix_UIElement eggElementTemplate;
        public Button retakeButton;
        public Button shareButton;
        public Button eggsButton;
        public HotFix_UIElement seal;
        public Text evaluationText;
        public HotFix_UIElement sharedHide;

        protected override void Awake()
        {
            base.Awake();

            // Names are matched exactly as written against Target's children; the ?. on the Button
            // and Text lookups gives null instead of throwing when an element is missing.
            answer = Target.GetHotFix_UIElement("Answer");
            answerHolder = Target.GetHotFix_UIElement("AnswerHolder");
            answerElementTemplate = Target.GetHotFix_UIElement("AnswerELement");
            egg = Target.GetHotFix_UIElement("Eggs");
            eggHolder = Target.GetHotFix_UIElement("EggHolder");
            eggElementTemplate = Target.GetHotFix_UIElement("EggELement");
            retakeButton = Target.GetHotFix_UIElement("RetakeButton")?.GetComponent<Button>();
            shareButton = Target.GetHotFix_UIElement("ShareTranscriptButton")?.GetComponent<Button>();
            eggsButton = Target.GetHotFix_UIElement("EggsButton")?.GetComponent<Button>();
            seal = Target.GetHotFix_UIElement("Seal");
            evaluationText = Target.GetHotFix_UIElement("EvaluationText")?.GetComponent<Text>();
            sharedHide = Target.GetHotFix_UIElement("SharedHide");

            // Both start hidden; OnOpen later shows the eggs button according to
            // GameManager.Instance.IsAllRight.
            seal.gameObject.SetActive(false);
            eggsButton.gameObject.SetActive(false);

            // Retake and share do no work here. They only post GameMessage.Retake and
            // GameMessage.ShareTranscript, which Procedure_GameMainInterface handles.
            EventTriggerListener.Get(retakeButton).onClick = x => {
                Message.SendToMsg(new MessageBase((ushort)GameMessage.Retake));
            };

            EventTriggerListener.Get(shareButton).onClick = x => {
                Message.SendToMsg(new MessageBase((ushort)GameMessage.ShareTranscript));
            };

            // Unlike retake and share, this button acts locally by flipping between the transcript
            // and egg pages.
            EventTriggerListener.Get(eggsButton).onClick = x => {
                ChangePage();
            };
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // Each open starts on the transcript page, with retake and share hidden until a pop-in
            // tween completes.
            answer.gameObject.SetActive(true);
            egg.gameObject.SetActive(false);
            retakeButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);

            if (answer)
            {
                answer.transform.localScale = Vector3.zero;
                // Scale goes from zero to one over 0.35 s with OutBack, which overshoots slightly
                // before settling; retake and share appear only on completion.
                answer.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).onComplete = () => {
                    retakeButton.gameObject.SetActive(true);
                    shareButton.gameObject.SetActive(true);
                };
            }

            if (egg)
            {
                egg.transform.localScale = Vector3.zero;
                // The egg panel gets the same tween even though it was just deactivated; either
                // completion shows the same two buttons.
                egg.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).onComplete = () => {
                    retakeButton.gameObject.SetActive(true);
                    shareButton.gameObject.SetActive(true);
                };
            }

            bool isAllRight = GameManager.Instance.IsAllRight;
            eggsButton.gameObject.SetActive(isAllRight);

            int score = GameManager.Instance.GetScore();
            // The text is cleared first, so a score outside every band leaves no text. The bands
            // are 0–6, 7–12, 13–18, 19–24 and exactly 27; for example, a score of 15 falls in the
            // third band.
            evaluationText.text = string.Empty;
            if (score >= 0 && score <= 6)
            {
                evaluationText.text = "傻子";
            }
            else if (score > 6 && score <= 12)
            {
                evaluationText.text = "资质平平";
            }
            else if (score > 12 && score <= 18)
            {
                evaluationText.text = "正常吧";
            }
            else if (score > 18 && score <= 24)
            {
                evaluationText.text = "比作者聪明";
            }
            else if (score == 27)
            {
                evaluationText.text = "此乃人中龙凤";
            }
        }

        public void ShowTranscript(List<Level> levels)
        {
            if (levels == null)
            {
                Debug.LogError("levels is null!");
                return;
            }

            // The loop below reads children 0 to Count−1 by index, so it relies on this call
            // leaving at least levels.Count children under answerHolder, built from the template.
            Utility.Unity.ReorganizeChildCount(answerHolder.transform, answerElementTemplate.transform, levels.Count);

            for (int i = 0; i < levels.Count; i++)
            {
                HotFix_UIElement item = answerHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();

                if (item)
                {
                    // A row is skipped without error when its element is missing or its
                    // TargetInstance is not a TranscriptUIElement.
                    TranscriptUIElement script = item.TargetInstance as TranscriptUIElement;
                    if (script != null)
                    {
                        script.FillIn(levels[i]);
                    }
                }
            }
        }

        public void ShowEggs(List<Egg> eggs)
        {
            // Same resize-and-fill steps as ShowTranscript, for EggUIElement rows; eggs.Count is
            // read first, so callers must pass a list.
            Utility.Unity.ReorganizeChildCount(eggHolder.transform, eggElementTemplate.transform, eggs.Count);
            for (int i = 0; i < eggs.Count; i++)
            {
                HotFix_UIElement item = eggHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                if (item)
                {
                    EggUIElement script = item.TargetInstance as EggUIElement;
                    if (script != null)
                    {
                        script.FillIn(eggs[i]);
                    }
                }
            }
        }

        public void ChangePage()
        {
            // The answer panel's active flag is the only page state. Each switch reloads data from
            // GameManager, so the page that becomes visible reflects current progress; the other
            // panel is then hidden.
            if(answer.gameObject.activeSelf)
            {
                egg.gameObject.SetActive(true);
                ShowEggs(GameManager.Instance.GetAllEggs());
                answer.gameObject.SetActive(false);
            }
            else
            {
                answer.gameObject.SetActive(true);
                ShowTranscript(GameManager.Instance.GetAllLevels());
                egg.gameObject.SetActive(false);
            }
        }
    }
}

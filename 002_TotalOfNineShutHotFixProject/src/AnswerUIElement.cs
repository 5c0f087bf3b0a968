/*
 * Displays one answer choice as a button that pops in with a scale tween. A click sends the stored
 * Answer through Framework.Message, and FillIn sets that Answer and its label.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class AnswerUIElement : UIElement
    {
        public Button answerButton;
        public Text answerText;
        public Answer Answer { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.answerButton = this.TargetUIElement?.GetComponent<Button>();
            this.answerText = this.TargetUIElement.GetChild("AnswerText")?.GetComponent<Text>();
            EventTriggerListener.Get(this.answerButton).onClick = (n) =>
            {
                // Sends the clicked answer as GameMessage.AnswerTheQuestions; nothing is sent when no answer is set.
                if (this.Answer != null) Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.AnswerTheQuestions) { value = this.Answer });
            };
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.Target.transform.localScale = Vector3.zero;
            // Restarts from zero scale on every enable and grows to full size over 0.35 seconds.
            this.Target.transform.DOScale(Vector3.one, 0.35f);
        }

        public void FillIn(Answer answer)
        {
            this.Answer = answer;
            // A null answer is still stored, which stops clicks from sending anything, but the old
            // label text stays.
            if (answer != null)
            {
                this.answerText.text = answer.content;
            }
        }
    }
}

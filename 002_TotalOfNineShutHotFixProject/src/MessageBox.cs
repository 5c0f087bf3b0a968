/*
 * Reusable dialog with a text and up to two buttons. The first Create overload opens the form by
 * name and shows a confirm button, a cancel button, or both, one for each callback given, with
 * optional labels. The second overload shows only the text and closes itself after a delay. Each
 * button click closes the form first and then runs its callback. OnOpen clears the text and the
 * callbacks so nothing from an earlier use is kept.
 */
using static Framework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class MessageBox : UIForm
    {
        public Text contentText;
        public Button confirmButton;
        public Button cancelButton;

        public Text confirmText;
        public Text cancelText;

        /// <summary>
        /// These callbacks are stored by the button mode and read by the click handlers; the timed
        /// mode leaves them as they are.
        /// </summary>
        public Action confirm;
        public Action cancel;

        protected override void Awake()
        {
            base.Awake();
            this.contentText = this.Target.GetHotFix_UIElement("ContentText")?.GetComponent<Text>();
            this.confirmButton = this.Target.GetHotFix_UIElement("ConfirmButton")?.GetComponent<Button>();
            this.cancelButton = this.Target.GetHotFix_UIElement("CancelButton")?.GetComponent<Button>();
            this.confirmText = this.Target.GetHotFix_UIElement("ConfirmButtonContent")?.GetComponent<Text>();
            this.cancelText = this.Target.GetHotFix_UIElement("CancelButtonContent")?.GetComponent<Text>();
            EventTriggerListener.Get(this.confirmButton).onClick = (n) =>
            {
                this.Target.OnClose();
                this.confirm?.Invoke();
            };
            EventTriggerListener.Get(this.cancelButton).onClick = (n) =>
            {
                this.Target.OnClose();
                this.cancel?.Invoke();
            };
        }

        /// <summary>
        /// Nothing is shown when the open call yields nothing usable or the instance is of another
        /// type. EggUIElement passes an empty action here to get a confirm button that only closes
        /// the box.
        /// </summary>
        public static void Create(string content, Action confirm, Action cancel = null, string confirmContent = null, string cancelContent = null)
        {
            HotFix_UI curInstance = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("MessageBox", AcquireObjectType.UI);
            if (curInstance)
            {
                if (curInstance.TargetInstance is MessageBox messageBox)
                {
                    messageBox.Initialize(content, confirm, cancel, confirmContent, cancelContent);
                }
            }
        }

        public static void Create(string content, float waitTimer, Action onFinish)
        {
            HotFix_UI curInstance = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("MessageBox", AcquireObjectType.UI);
            if (curInstance)
            {
                if (curInstance.TargetInstance is MessageBox messageBox)
                {
                    messageBox.Initialize(content, waitTimer, onFinish);
                }
            }
        }

        public void Initialize(string content, Action confirm, Action cancel, string confirmContent = null, string cancelContent = null)
        {
            this.contentText.text = content;
            this.confirm = confirm;
            this.cancel = cancel;
            // Buttons appear only for non-null callbacks: confirm alone gives a single confirm
            // button, and both null leave no button at all.
            this.confirmButton.gameObject.SetActive(confirm != null);
            this.cancelButton.gameObject.SetActive(cancel != null);
            // Null or empty labels fall back to "确定" and "取消"; for example, a confirmContent of
            // "OK" replaces only the confirm label.
            this.confirmText.text = StringExtension.IsNullOrEmpty(confirmContent) ? "确定" : confirmContent;
            this.cancelText.text = StringExtension.IsNullOrEmpty(cancelContent) ? "取消" : cancelContent;
        }
        /// <summary>
        /// Timed mode hides both buttons and closes the box after the wait, which is 0.15 seconds
        /// when zero or negative is given; onFinish, if any, runs after it closes.
        /// </summary>
        public void Initialize(string content, float waitTimer, Action onFinish)
        {
            this.contentText.text = content;
            this.confirmButton.gameObject.SetActive(false);
            this.cancelButton.gameObject.SetActive(false);
            if (waitTimer <= 0) waitTimer = 0.15f;
            // Initialize returns before the wait ends; the delayed action captures this box, so it
            // closes the instance this call filled.
            Framework.Mono.WaitTodo(waitTimer, () =>
            {
                this.Target.OnClose();
                onFinish?.Invoke();
            });
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            this.contentText.text = string.Empty;
            this.confirm = null;
            this.cancel = null;
        }
    }
}

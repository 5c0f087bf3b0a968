/*
 * Shows a popup with a text and an image. The static Create opens the form by name through
 * Framework.UI and, when the opened HotFix_UI wraps this class, passes the text and sprite to
 * Initialize. Awake looks up the three named child elements and makes the close button close the
 * form.
 */
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class AmplificationShowForm : UIForm
    {
        public Image graphicImage;
        public Text contentText;
        public Button closeButton;
        protected override void Awake()
        {
            base.Awake();
            this.graphicImage = this.Target.GetHotFix_UIElement("Graphic")?.GetComponent<Image>();
            this.contentText = this.Target.GetHotFix_UIElement("ContentText")?.GetComponent<Text>();
            this.closeButton = this.Target.GetHotFix_UIElement("CloseButton")?.GetComponent<Button>();
            EventTriggerListener.Get(this.closeButton).onClick = (n) =>
            {
                this.Target.OnClose();
            };
        }

        /// <summary>
        /// Nothing is filled when the open call yields nothing usable or its instance is of another
        /// type.
        /// </summary>
        public static void Create(string content, Sprite sprite)
        {
            HotFix_UI curInstance = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("AmplificationShowForm", AcquireObjectType.UI);
            if (curInstance)
            {
                if (curInstance.TargetInstance is AmplificationShowForm amplificationShowForm)
                {
                    amplificationShowForm.Initialize(content, sprite);
                }
            }
        }

        public void Initialize(string content, Sprite sprite)
        {
            this.contentText.text = content;
            this.graphicImage.sprite = sprite;
        }
    }
}

/*
 * Holds a conclusion form's text, continue button and image, each looked up by child name in
 * Awake; no click handler is attached to the continue button here.
 */
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class ConclusionForm : UIForm
    {
        public Text text;
        public Button continueButton;
        public Image graphicImage;

        protected override void Awake()
        {
            base.Awake();
            this.text = this.Target.GetHotFix_UIElement("ContentText")?.GetComponent<Text>();
            this.continueButton = this.Target.GetHotFix_UIElement("ContinueButton")?.GetComponent<Button>();
            this.graphicImage = this.Target.GetHotFix_UIElement("Graphic")?.GetComponent<Image>();
        }
    }
}

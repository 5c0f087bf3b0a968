/*
 * Holds a prompt form's text and close button, each looked up by child name in Awake; unlike
 * AmplificationShowForm, no close handler is attached here.
 */
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class PromptForm : UIForm
    {
        public Text text;
        public Button closeButton;

        protected override void Awake()
        {
            base.Awake();
            this.text = this.Target.GetHotFix_UIElement("ContentText")?.GetComponent<Text>();
            this.closeButton = this.Target.GetHotFix_UIElement("CloseButton")?.GetComponent<Button>();
        }
    }
}

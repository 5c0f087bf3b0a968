/*
 * Level 5 number cell: Awake finds an image, a text and the button on the element itself, and
 * OnEnable hides the image. FillIn links the data and the cell both ways.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel5UIElement : UIElement
    {
        public Image numberImage;
        public Text numberText;
        public Button numberButton;

        public Lv5Number Lv5Number { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.numberImage = this.TargetUIElement.GetChild("NumberImage")?.GetComponent<Image>();
            this.numberText = this.TargetUIElement.GetChild("NumberText")?.GetComponent<Text>();
            this.numberButton = this.TargetUIElement.GetComponent<Button>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.numberImage.gameObject.SetActive(false);
        }

        public void FillIn(Lv5Number lv5Number)
        {
            this.Lv5Number = lv5Number;
            if (lv5Number == null)
            {
                return;
            }
            // Stores this cell in the data's target field, so code that holds only the Lv5Number
            // can reach its cell; FillIn sets no text.
            lv5Number.target = this;
        }
    }
}

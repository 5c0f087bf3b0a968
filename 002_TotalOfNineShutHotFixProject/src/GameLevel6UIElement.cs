/*
 * Level 6 number cell. FillIn writes the digit, greys the image once the number is pressed, and
 * shows the digit only for always-visible numbers. OnEnable hides the digit each time the cell is
 * enabled.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel6UIElement : UIElement
    {
        public Image numberImage;
        public Text numberText;
        public Button numberButton;
        public Lv6Number Lv6Number { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.numberImage = this.TargetUIElement.GetChild("NumberImage")?.GetComponent<Image>();
            this.numberText = this.TargetUIElement.GetChild("NumberText")?.GetComponent<Text>();
            this.numberButton = this.TargetUIElement.GetComponent<Button>();
        }

        public void FillIn(Lv6Number lv6Number)
        {
            this.Lv6Number = lv6Number;
            if (lv6Number == null)
            {
                return;
            }
            this.numberText.text = lv6Number.number.ToString();
            this.numberImage.color = lv6Number.isPressed ? Color.gray : Color.white;
            // FillIn only ever shows the text and never hides it, so when alwaysVisible is false
            // the text keeps its earlier state, which is hidden after OnEnable.
            if (lv6Number.alwaysVisible)
                this.numberText.gameObject.SetActive(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.numberText.gameObject.SetActive(false);
        }
    }
}

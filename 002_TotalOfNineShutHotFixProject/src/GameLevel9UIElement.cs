/*
 * Level 9 number cell that shows the digit and tints its image by the number's parent value.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel9UIElement : UIElement
    {
        public Image numberImage;
        public Text numberText;
        public Button numberButton;
        public Lv9Number Lv9Number { get; private set; }
        protected override void Awake()
        {
            base.Awake();
            this.numberImage = this.TargetUIElement.GetChild("NumberImage")?.GetComponent<Image>();
            this.numberText = this.TargetUIElement.GetChild("NumberText")?.GetComponent<Text>();
            this.numberButton = this.TargetUIElement.GetComponent<Button>();
        }

        /// <summary>
        /// 用某个数据填充这个Element
        /// </summary>
        /// <param name="lv9Number"></param>
        public void FillIn(Lv9Number lv9Number)
        {
            this.Lv9Number = lv9Number;
            if (lv9Number == null)
            {
                return;
            }

            // Zero is drawn as an empty cell, so 0 never appears as text; 7 shows as "7".
            this.numberText.text = lv9Number.number == 0 ? string.Empty : lv9Number.number.ToString();
            // Color.Lerp clamps its factor to 0..1, so parent 0 or below gives grey and parent 1
            // or more gives full green; whole numbers produce no shades in between.
            this.numberImage.color = Color.Lerp(Color.gray, Color.green, lv9Number.parent / 1.0f);
        }
    }
}

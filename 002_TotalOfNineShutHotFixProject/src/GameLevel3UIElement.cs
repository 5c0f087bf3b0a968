/*
 * Shows a level 3 number as button text; FillIn stores the number data and writes its value to the
 * label.
 */
using DG.Tweening;
using static Framework;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevel3UIElement : UIElement
    {
        public Text numberText;
        public Button numberButton;
        public Lv3Number Lv3Number { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.numberText = this.TargetUIElement.GetChild("NumberText")?.GetComponent<Text>();
            this.numberButton = this.TargetUIElement.GetComponent<Button>();
        }

        /// <summary>
        /// 用某个数据填充这个Element
        /// </summary>
        /// <param name="lv3Number"></param>
        public void FillIn(Lv3Number lv3Number)
        {
            this.Lv3Number = lv3Number;
            if (lv3Number == null)
            {
                return;
            }

            // The label is written only here, so after Lv3Number.Upgrade the element must be
            // filled again to show the new digit; a null number keeps the old text.
            this.numberText.text = lv3Number.number.ToString();
        }
    }
}

/*
 * One hint row that hides its text behind a mask and a view button until the hint is opened.
 * Clicking view marks the StrategyContent open, and also seen when the level is not yet completed.
 * It then redraws the row through FillIn, where isOpen picks View or Hide.
 */
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class StrategyUIElement : UIElement
    {
        public Text strategyText;
        public Image maskImage;
        public Button viewButton;

        public StrategyContent StrategyContent { get; private set; }
        public Level Lv { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.strategyText = this.TargetUIElement.GetChild("StrategyText")?.GetComponent<Text>();
            this.maskImage = this.TargetUIElement.GetChild("Mask")?.GetComponent<Image>();
            this.viewButton = this.TargetUIElement.GetChild("ViewButton")?.GetComponent<Button>();
            EventTriggerListener.Get(this.viewButton).onClick = (n) =>
            {
                if (this.StrategyContent != null)
                {
                    this.StrategyContent.isOpen = true;
                    // Lv must be non-null here; FillIn sets it together with StrategyContent.
                    // Viewing after completion leaves isSeen unchanged, so that view does not
                    // count in Level.ProcessRecords.
                    if (!this.Lv.isCompleted)
                        this.StrategyContent.isSeen = true;
                    this.FillIn(this.StrategyContent, this.Lv);
                }
            };
        }

        public void FillIn(StrategyContent strategyContent, Level lv)
        {
            this.StrategyContent = strategyContent;
            this.Lv = lv;
            // A null hint clears the text and shows the mask and view button, whose clicks then do
            // nothing.
            if (strategyContent == null)
            {
                this.strategyText.text = null;
                this.Hide();
            }
            else
            {
                if (strategyContent.isOpen)
                    this.View();
                else
                    this.Hide();
                this.strategyText.text = strategyContent.content;
            }
        }

        /// <summary>
        /// View and Hide set the same three objects to opposite states: View shows only the text,
        /// and Hide shows only the mask and the button.
        /// </summary>
        public void View()
        {
            this.maskImage.gameObject.SetActive(false);
            this.viewButton.gameObject.SetActive(false);
            this.strategyText.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.maskImage.gameObject.SetActive(true);
            this.viewButton.gameObject.SetActive(true);
            this.strategyText.gameObject.SetActive(false);
        }
    }
}

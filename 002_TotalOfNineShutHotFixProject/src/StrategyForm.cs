/*
 * Shows a level's hints. When it first opens with more than one hint, it offers two buttons: view
 * all hints at once or one by one. A choice sets the strategy's checkType and redraws through
 * FillInStrategy, after which the hint list replaces the buttons. Each hint row is a
 * StrategyUIElement filled with its StrategyContent and the level, and the close button closes the
 * form.
 */
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class StrategyForm : UIForm
    {
        public Button selectedButton1;
        public Button selectedButton2;
        public Text selectedText1;
        public Text selectedText2;

        public HotFix_UIElement strategyHolder;
        public HotFix_UIElement strategyElementTemplate;

        public Button closeButton;

        protected override void Awake()
        {
            base.Awake();
            this.selectedButton1 = this.Target.GetHotFix_UIElement("SelectedButton1")?.GetComponent<Button>();
            this.selectedButton2 = this.Target.GetHotFix_UIElement("SelectedButton2")?.GetComponent<Button>();
            this.selectedText1 = this.Target.GetHotFix_UIElement("SelectedText1")?.GetComponent<Text>();
            this.selectedText2 = this.Target.GetHotFix_UIElement("SelectedText2")?.GetComponent<Text>();
            this.strategyHolder = this.Target.GetHotFix_UIElement("StrategyHolder");
            this.strategyElementTemplate = this.Target.GetHotFix_UIElement("StrategyElement");
            this.closeButton = this.Target.GetHotFix_UIElement("CloseButton")?.GetComponent<Button>();
            EventTriggerListener.Get(this.selectedButton1).onClick = (n) =>
            {
                // Lv is set only by FillInStrategy, so a click before any fill does nothing; after
                // a fill, this handler also needs Lv.strategy to be non-null.
                if (Lv != null)
                {
                    Lv.strategy.checkType = Strategy.CheckType.once;
                    this.FillInStrategy(Lv);
                }
            };
            EventTriggerListener.Get(this.selectedButton2).onClick = (n) =>
            {
                if (Lv != null)
                {
                    Lv.strategy.checkType = Strategy.CheckType.fractional;
                    this.FillInStrategy(Lv);
                }
            };
            EventTriggerListener.Get(this.closeButton).onClick = (n) =>
            {
                this.Target.OnClose();
            };
        }

        public Level Lv { get; private set; }

        public void FillInStrategy(Level lv)
        {
            this.Lv = lv;
            // The chosen mode is kept on the level's Strategy, so once a choice is made, reopening
            // the form for the same level skips the choice.
            Strategy strategy = lv.strategy;
            if (strategy == null) return;
            // strategys.Count is read before any null check, so the strategy must have a list
            // here. A single hint is forced to fractional, so the two choice buttons never show
            // for it.
            if (strategy.strategys.Count == 1)
            {
                strategy.checkType = Strategy.CheckType.fractional;
            }
            //根据选择类型进行状态切换
            this.selectedButton1.gameObject.SetActive(strategy.checkType == Strategy.CheckType.None);
            this.selectedButton2.gameObject.SetActive(strategy.checkType == Strategy.CheckType.None);
            // The choice buttons and the hint list are mutually exclusive: both buttons show only
            // while checkType is None, and the list shows only after a choice.
            this.strategyHolder.gameObject.SetActive(strategy.checkType != Strategy.CheckType.None);
            switch (strategy.checkType)
            {
                //没选择
                case Strategy.CheckType.None:
                    this.selectedText1.text = "一次查看所有攻略";
                    // For three hints this reads "分3次查看攻略".
                    this.selectedText2.text = string.Format("分{0}次查看攻略", strategy.strategys.Count);
                    break;

                // Choosing all at once opens every hint; they count as used (isSeen) only when the
                // level is not yet completed.
                case Strategy.CheckType.once:
                    if (strategy.strategys != null)
                    {
                        for (int i = 0; i < strategy.strategys.Count; i++)
                        {
                            strategy.strategys[i].isOpen = true;
                        }
                        if (!lv.isCompleted)
                        {
                            for (int i = 0; i < strategy.strategys.Count; i++)
                            {
                                strategy.strategys[i].isSeen = true;
                            }
                        }
                    }
                    break;

                // Fractional changes nothing here; each hint is opened later by its own view
                // button in StrategyUIElement.
                case Strategy.CheckType.fractional:
                    break;
            }

            //完美重组
            if (strategy.strategys == null) return;
            // The loop below reads child i for each hint, so after this call the holder must have
            // at least strategys.Count children built from the template.
            Utility.Unity.ReorganizeChildCount(strategyHolder.transform, this.strategyElementTemplate.transform, strategy.strategys.Count);
            for (int i = 0; i < strategy.strategys.Count; i++)
            {
                HotFix_UIElement element = this.strategyHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                // A child without a HotFix_UIElement, or whose instance is not a
                // StrategyUIElement, is left unfilled.
                if (element)
                {
                    if (element.TargetInstance is StrategyUIElement strategyUIElement)
                    {
                        strategyUIElement.FillIn(strategy.strategys[i], lv);
                    }
                }
            }
        }
    }
}

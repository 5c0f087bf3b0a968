/*
 * Sets up the in-level toolbar. Awake finds six buttons and five labels by element name on Target
 * and writes the Chinese captions. It then binds each button so that using it broadcasts one
 * GameMessage through Framework.Message, and whichever handler has registered for that message
 * decides what happens. OnOpen shows the Return button only once GameManager reports the test as
 * finished.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameGlobalForm : UIForm
    {
        public Button Prompt { get; private set; }
        public Button Strategy { get; private set; }
        public Button Reopen { get; private set; }
        public Button Return { get; private set; }
        public Button Skip { get; private set; }
        public Button Cheat { get; private set; }

        Text promptText;
        Text strategyText;
        Text reopenText;
        Text skipText;
        Text returnText;

        protected override void Awake()
        {
            base.Awake();
            
            #region 初始化
            // Each lookup uses ?. so a missing element leaves the property null instead of
            // throwing, and the if checks below then skip wiring that button.
            Prompt = Target.GetHotFix_UIElement("PromptButton")?.GetComponent<Button>();
            this.Strategy = Target.GetHotFix_UIElement("StrategyButton")?.GetComponent<Button>();
            Reopen = Target.GetHotFix_UIElement("ReopenButton")?.GetComponent<Button>();
            Return = Target.GetHotFix_UIElement("ReturnButton")?.GetComponent<Button>();
            Skip = Target.GetHotFix_UIElement("SkipButton")?.GetComponent<Button>();
            Cheat = Target.GetHotFix_UIElement("CheatButton")?.GetComponent<Button>();

            // 按钮上的文本
            promptText = Target.GetHotFix_UIElement("PromptText")?.GetComponent<Text>();
            strategyText = Target.GetHotFix_UIElement("StrategyText")?.GetComponent<Text>();
            reopenText = Target.GetHotFix_UIElement("ReopenText")?.GetComponent<Text>();
            skipText = Target.GetHotFix_UIElement("SkipText")?.GetComponent<Text>();
            returnText = Target.GetHotFix_UIElement("ReturnText")?.GetComponent<Text>();

            // The labels are written without a null check, so all five text elements must exist
            // under these names.
            promptText.text = "提示";
            strategyText.text = "攻略";
            reopenText.text = "重开";
            skipText.text = "跳过";
            returnText.text = "返回";

            // Unity's bool conversion on a Component is false for a null or destroyed object, so
            // an absent button gets no handler.
            if (Prompt)
            {
                // Assigning with = replaces any handler already stored on this listener instead of
                // adding a second one.
                EventTriggerListener.Get(Prompt).onClick =(obj)=> 
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.Prompt));
                };
            }

            if (Strategy)
            {
                EventTriggerListener.Get(Strategy).onClick = (obj)=>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.Strategy));
                };
            }

            if (Reopen)
            {
                EventTriggerListener.Get(Reopen).onClick = (obj)=>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.ReopenLevel));
                };
            }

            if (Return)
            {
                EventTriggerListener.Get(Return).onClick = (obj)=>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.ReturnMainForm));
                };
            }

            if (Skip)  
            {
                EventTriggerListener.Get(Skip).onClick = (obj)=>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.SkipLevel));
                };
            }

            if (Cheat)
            {
                // Unlike the other buttons, Cheat sends its message only on a double click,
                // through onDoubleClick.
                EventTriggerListener.Get(Cheat).onDoubleClick = (obj)=>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.Cheat));
                };
            }
            #endregion

        }

        protected override void OnOpen()
        {
            base.OnOpen();
            // This runs on every open, so Return appears as soon as isFinishTest has become true.
            // Return is used here without a check, so that button must exist.
            Return.gameObject.SetActive(GameManager.Instance.isFinishTest);
        }
    }
}

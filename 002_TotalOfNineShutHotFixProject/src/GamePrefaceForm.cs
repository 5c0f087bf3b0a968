/*
 * Fills the preface screen's text elements when the form wakes and wires its two interactive
 * elements: a hyperlink that activates egg 8 and a continue button that posts the ContinueButton
 * message, which Procedure_BeforeGaming handles to pick the next state. Every element is found by
 * name on Target, so SetHotFix_UI must have supplied Target before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GamePrefaceForm : UIForm
    {
        protected override void Awake()
        {
            base.Awake();
            // Each lookup tolerates a missing element: the null-conditional stops at an absent
            // child and the if test skips the assignment, so a renamed element keeps its old text
            // instead of throwing.
            Text prefaceTextTitle = Target.GetHotFix_UIElement("PrefaceTextTitle")?.GetComponent<Text>();
            if (prefaceTextTitle)
            {
                prefaceTextTitle.text = "一共九关";
            }
            Text prefaceTextMiddle = Target.GetHotFix_UIElement("PrefaceTextMiddle")?.GetComponent<Text>();
            if (prefaceTextMiddle)
            {
                prefaceTextMiddle.text = "低智商小游戏";
            }
            Text prefaceTextContent = Target.GetHotFix_UIElement("PrefaceTextContent")?.GetComponent<Text>();
            if (prefaceTextContent)
            {
                prefaceTextContent.text = "";
            }
            Text prefaceTextNote = Target.GetHotFix_UIElement("PrefaceTextNote")?.GetComponent<Text>();
            if (prefaceTextNote)
            {
                prefaceTextNote.text = "游戏关卡多为原创，如有雷同纯属巧合！\n\n注1：原创关卡：<color=black>123469</color>\n注2：游戏内附彩蛋";
            }
            // onClick is assigned rather than added, so it replaces any earlier handler on this
            // element.
            HyperlinkText prefaceTextNote2 = HyperlinkText.Get(Target.GetHotFix_UIElement("PrefaceTextNote2"));
            if (prefaceTextNote2)
            {
                prefaceTextNote2.text = "<link>Love生活，Love游戏</link>";
                prefaceTextNote2.onClick = x =>
                {
                    GameManager.Instance.ActivationEgg(8, "恭喜你找到了所有的彩蛋！");
                };
            }
            Text prefaceTextRightDown = Target.GetHotFix_UIElement("PrefaceTextRightDown")?.GetComponent<Text>();
            if (prefaceTextRightDown)
            {
                prefaceTextRightDown.text = "点击任意位置进入游戏.....";
            }
            Button continueButton = Target.GetHotFix_UIElement("ContinueButton")?.GetComponent<Button>();
            if (continueButton)
            {
                // The click only posts a message; the procedure that registered for ContinueButton
                // decides where play goes next.
                EventTriggerListener.Get(continueButton).onClick = (data) =>
                {
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.ContinueButton));
                };
            }
        }
    }

}

/*
 * One row of the level list: FillIn binds a Level and colours the row by its result, and the two
 * buttons post messages carrying that level's name. A completed level whose score_x equals score_y
 * gets the #035453 background and no reset button, a completed level with unequal scores turns red
 * and shows reset, and an unfinished level turns gray with a not-completed label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class TranscriptUIElement : UIElement
    {
        public Text levelNameText;
        public Text levelScoreText;
        public Image trophyImage;
        public Button enterLevelButton;
        public Button resetLevelButton;
        public Image backgroundImage;
        /// <summary>
        /// Null until FillIn runs, so both buttons ignore clicks before then.
        /// </summary>
        public Level CurLevel { get; private set; }


        protected override void Awake()
        {
            base.Awake();
            levelNameText = TargetUIElement.GetChild("LevelNameText")?.GetComponent<Text>();
            levelScoreText = TargetUIElement.GetChild("LevelScoreText")?.GetComponent<Text>();
            trophyImage = TargetUIElement.GetChild("TrophyImage")?.GetComponent<Image>();
            enterLevelButton = TargetUIElement.GetChild("EnterLevelButton")?.GetComponent<Button>();
            resetLevelButton = TargetUIElement.GetChild("ResetLevelButton")?.GetComponent<Button>();
            backgroundImage = TargetUIElement.GetChild("Background")?.GetComponent<Image>();

            // Handlers are set in Awake, before FillIn, and read CurLevel at click time, so they
            // act on whichever level was bound last.
            EventTriggerListener.Get(enterLevelButton).onClick = (data) =>
            {
                if (CurLevel != null)
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.EnterLevelOfName) { value = CurLevel.levelName });
            };

            EventTriggerListener.Get(resetLevelButton).onClick = (data) =>
            {
                if (CurLevel != null)
                {
                    // Reset is posted before enter, so listeners receive the reset request for the
                    // level first.
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.ResetLevelOfName) { value = CurLevel.levelName });
                    Framework.Message.SendToMsg(new MessageBase((ushort)GameMessage.EnterLevelOfName) { value = CurLevel.levelName });
                }
            };
        }

        public void FillIn(Level level)
        {
            CurLevel = level;
            if (CurLevel != null)
            {
                // Reset starts hidden on every fill, so a reused row does not keep it from a
                // previous level.
                resetLevelButton.gameObject.SetActive(false);
                if (levelNameText) levelNameText.text = CurLevel.levelName;
                if (CurLevel.isCompleted)
                {
                    // Equal scores count as full; e.g. 3 and 3 keep reset hidden, while 2 and 3
                    // show it and turn the row red.
                    if(CurLevel.score_x == CurLevel.score_y)
                    {
                        if (ColorUtility.TryParseHtmlString("#035453", out Color color))
                            backgroundImage.color = color;
                    }
                    else
                    {
                        resetLevelButton.gameObject.SetActive(true);
                        backgroundImage.color = Color.red;
                    }
                        
                    levelScoreText.text = level.ProcessRecords;
                }
                else
                {
                    levelScoreText.text = $"关卡未完成";
                    backgroundImage.color = Color.gray;
                }
            }
        }
    }

}

/*
 * Base form for every level screen. Awake looks up the shared level name, description and subject
 * texts, plus the answer holder and the answer button template. FillInLevel stores the given
 * Level, fades its texts in and fills one answer element per answer. GameLevel2Form overrides
 * FillInLevel and calls it first.
 */
using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameLevelForm : UIForm
    {
        public Text levelNameText;
        public Text descriptionText;
        public Text subjectText;
        public HotFix_UIElement answerHolder;
        public HotFix_UIElement answerElement;

        public Level CurLevel { get; protected set; }

        protected override void Awake()
        {
            base.Awake();
            // The lookups use ?., so a missing element leaves the field null instead of throwing
            // here.
            levelNameText = Target.GetHotFix_UIElement("LevelNameText")?.GetComponent<Text>();
            descriptionText = Target.GetHotFix_UIElement("LevelDescriptionText")?.GetComponent<Text>();
            subjectText = Target.GetHotFix_UIElement("LevelSubjectText")?.GetComponent<Text>();
            answerHolder = Target.GetHotFix_UIElement("AnswerHolder");
            answerElement = Target.GetHotFix_UIElement("AnswerButton");
        }

        public virtual void FillInLevel(Level lv)
        {
            // CurLevel is set before the null check, so passing null clears it and skips the rest.
            CurLevel = lv;

            if (lv == null)
                return;

            if (!levelNameText.IsNull())
                levelNameText.text = CurLevel.levelName;
            descriptionText.text = CurLevel.description;
            subjectText.text = CurLevel.subjectContent;
            // A zero-duration fade first makes the texts transparent. Each then fades to opaque
            // over 0.75 s, so every fill-in replays the fade.
            levelNameText.DOFade(0f, 0f);
            descriptionText.DOFade(0f, 0f);
            subjectText.DOFade(0f, 0f);
            levelNameText.DOFade(1f, 0.75f);
            descriptionText.DOFade(1f, 0.75f);
            subjectText.DOFade(1f, 0.75f);

            if (answerHolder != null)
            {
                // A level without an answer list hides the holder. Otherwise the holder is shown
                // and child i is filled with answer i.
                if (lv.answers != null)
                {
                    answerHolder.gameObject.SetActive(true);
                    Utility.Unity.ReorganizeChildCount(answerHolder.transform, answerElement.transform, CurLevel.answers.Count);
                    for (int i = 0; i < CurLevel.answers.Count; i++)
                    {
                        HotFix_UIElement element = answerHolder.transform.GetChild(i)?.GetComponent<HotFix_UIElement>();
                        if (element)
                        {
                            AnswerUIElement uie = element.TargetInstance as AnswerUIElement;
                            if (uie != null)
                            {
                                uie.FillIn(CurLevel.answers[i]);
                            }
                        }
                    }
                }
                else
                {
                    answerHolder.gameObject.SetActive(false);
                }
            }
        }
    }
}

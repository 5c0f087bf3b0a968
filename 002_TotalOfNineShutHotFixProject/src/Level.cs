/*
 * Runtime state of one quiz level: its question, its answers and which one is right, the chosen
 * answer, flags for completion, prompting and cheating, scores, timings and an optional Strategy
 * of hints. ProcessRecords builds a short progress text from that state. Reset returns the
 * playable state to its start, and GetAnswerNumber and CheckAnswer match an Answer against the
 * list by reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Level
    {
        public string levelName;
        public int levelIndex;
        public LevelType levelType;
        public bool isCompleted;
        public bool isWritten;
        public int score_x;
        public int score_y;
        public string prompt;
        public bool isPrompted;
        public bool isCheated;
        private string processRecords;
        public string ProcessRecords
        {
            get
            {
                // Each read rebuilds the text from levelIndex and the current fields and stores
                // it, so a value given to the setter lasts only until the next read.
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                switch (this.levelIndex)
                {
                    case 2:
                        // Counts hints with isSeen, which requires strategy and its list to be
                        // non-null. With 1 of 3 seen the text is "查看攻略1/3"; with none seen it
                        // stays empty.
                        int strategy2_ViewCount = 0;
                        for (int i = 0; i < this.strategy.strategys.Count; i++)
                        {
                            if (this.strategy.strategys[i].isSeen) strategy2_ViewCount++;
                        }
                        if (strategy2_ViewCount > 0)
                        {
                            stringBuilder.Append("查看攻略");
                            stringBuilder.Append(strategy2_ViewCount);
                            stringBuilder.Append("/");
                            stringBuilder.Append(this.strategy.strategys.Count);
                        }
                        else
                        {
                        }
                        break;
                    // For example, useTimer 42 gives "用时：42S".
                    case 5:
                        stringBuilder.Append("用时：");
                        stringBuilder.Append(this.useTimer);
                        stringBuilder.Append("S");
                        break;
                    case 6:
                        break;
                    // For example, stepNumber 12 gives "步数：12"; every other index yields an empty
                    // string.
                    case 8:
                        stringBuilder.Append("步数：");
                        stringBuilder.Append(this.stepNumber);
                        break;
                    default:
                        break;
                }
                this.processRecords = stringBuilder.ToString();
                return this.processRecords;
            }
            set
            {
                this.processRecords = value;
            }
        }
        public string errorBrief;
        public System.Type procedureType;
        public string description;
        public string subjectContent;
        public List<Answer> answers;
        public int selectedAnswerNumber = -1;
        public int rightAnswerNumber;

        /// <summary>
        /// 用时
        /// </summary>
        public int useTimer;
        /// <summary>
        /// 步数
        /// </summary>
        public int stepNumber;

        /// <summary>
        /// 攻略
        /// </summary>
        public Strategy strategy;


        public void Reset()
        {
            this.isCompleted = false;
            this.isWritten = false;
            this.isPrompted = false;
            this.isCheated = false;
            this.selectedAnswerNumber = -1;
            // score_x is restored from score_y, which is the only score value Reset leaves alone.
            this.score_x = this.score_y;
            this.processRecords = string.Empty;
            this.errorBrief = string.Empty;
            // When a strategy is present and has a list, its hints are closed and unseen again and
            // its check type returns to None.
            this.strategy?.Reset();
        }

        /// <summary>
        /// 获取答案序号
        /// </summary>
        /// <param name="answer"></param>
        /// <returns></returns>
        public int GetAnswerNumber(Answer answer)
        {
            // Compares by reference, so only the exact Answer instance held in answers matches,
            // and -1 is returned when it is absent; answers must not be null.
            for (int i = 0; i < this.answers.Count; i++)
            {
                if (this.answers[i] == answer)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// 检测答案
        /// </summary>
        /// <param name="answer"></param>
        /// <returns></returns>
        public bool CheckAnswer(Answer answer)
        {
            if (answer == null) return false;
            // rightAnswerNumber must be a valid index into answers, or the list indexer throws;
            // the match is by reference, as in GetAnswerNumber.
            Answer rightAnswer = this.answers[this.rightAnswerNumber];
            if (answer == rightAnswer) return true;
            return false;
        }
    }
}

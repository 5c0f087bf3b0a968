/*
 * Base procedure for one level. OnEnter loads the Level that GameManager maps to this type,
 * registers HandleMessage for the ids in msgs and sets which global form buttons show. OnLeave
 * closes that form and unregisters. HandleMessage covers answering, prompts, strategy, restart,
 * return, skip and cheat. Subclasses override msgs, NextLevelType and the virtual hooks.
 */
using DG.Tweening;
using static Framework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level : Procedure
    {
        protected Level m_Level;

        protected HotFix_Message hotFix_Message;
        /// <summary>
        /// A new array is built on each read; an override returns its own list in place of this
        /// one.
        /// </summary>
        protected virtual ushort[] msgs
        {
            get
            {
                return new ushort[] { (ushort)GameMessage.AnswerTheQuestions, (ushort)GameMessage.Prompt, (ushort)GameMessage.Strategy, (ushort)GameMessage.ReopenLevel, (ushort)GameMessage.ReturnMainForm, (ushort)GameMessage.SkipLevel, (ushort)GameMessage.Cheat };
            }
        }
        /// <summary>
        /// Get-only with no value in the base, so it is null unless a subclass overrides it;
        /// EnterNextLevel passes it to ChangeState.
        /// </summary>
        protected virtual Type NextLevelType { get; }

        public override void OnEnter()
        {
            base.OnEnter();
            Debug.Log("enter" + GetType().Name);

            //关卡信息
            m_Level = GameManager.Instance.GetLevel(GetType());
            // Returning here skips message registration, so a procedure with no level ignores all
            // game messages and opens no global form.
            if (m_Level == null)
            {
                Debug.LogError("procedure load level error:" + GetType());
                return;
            }
            //注册消息
            hotFix_Message = new HotFix_Message(HandleMessage);
            hotFix_Message.SetMsgs(msgs);
            hotFix_Message.Regis();

            //打开游戏逻辑界面
            HotFix_UI globalUI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameGlobalForm");
            if (globalUI)
            {
                GameGlobalForm gameGlobalForm = globalUI.TargetInstance as GameGlobalForm;
                if (gameGlobalForm != null)
                {
                    // Restart, strategy and skip are shown only for Operation levels, and the
                    // prompt only for Choice levels.
                    gameGlobalForm.Reopen.gameObject.SetActive(m_Level.levelType == LevelType.Operation);
                    gameGlobalForm.Prompt.gameObject.SetActive(m_Level.levelType == LevelType.Choice);
                    gameGlobalForm.Strategy.gameObject.SetActive(m_Level.levelType == LevelType.Operation);
                    gameGlobalForm.Skip.gameObject.SetActive(m_Level.levelType == LevelType.Operation);
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
            //关闭游戏逻辑界面
            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameGlobalForm")?.OnClose();
            //消息
            if (hotFix_Message != null)
            {
                // The handler is unregistered and dropped, so the next OnEnter registers a fresh
                // one.
                hotFix_Message.Unregis();
                hotFix_Message = null;
            }
        }

        protected virtual void HandleMessage(MessageBase msg)
        {
            switch (msg.MsgID)
            {
                case (ushort)GameMessage.AnswerTheQuestions:
                    if (m_Level != null)
                    {
                        Answer answer = msg.value as Answer;
                        if (answer != null)
                        {
                            //减分
                            m_Level.isWritten = true;
                            // Only the first answer to a level is scored: it sets isCompleted, and
                            // a wrong first answer sets score_x to 0. Later answers leave the
                            // score alone but are still recorded and saved.
                            if (!m_Level.isCompleted)
                            {
                                m_Level.isCompleted = true;
                                if (m_Level.CheckAnswer(answer))
                                {
                                }
                                else
                                {
                                    m_Level.score_x = 0;
                                }
                            }
                            
                            //记录
                            m_Level.selectedAnswerNumber = m_Level.GetAnswerNumber(answer);

                            //保存
                            GameManager.Instance.SaveData();

                            //结论
                            HotFix_UI conclusionUI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("ConclusionForm");
                            // Without a conclusion form the game goes straight to the next level;
                            // with one, LevelConclusion decides when to move on.
                            ConclusionForm conclusionForm = conclusionUI ? conclusionUI.TargetInstance as ConclusionForm : null;
                            if (conclusionForm != null)
                            {
                                LevelConclusion(conclusionForm, answer);
                            }
                            else
                            {
                                //直接进入下一关
                                EnterNextLevel();
                            }
                        }
                    }
                    break;
                case (ushort)GameMessage.Prompt:
                    {
                        HotFix_UI promptUI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("PromptForm");
                        if (promptUI)
                        {
                            PromptForm promptForm = promptUI.TargetInstance as PromptForm;
                            if (promptForm != null)
                            {
                                // Opening the prompt sets isPrompted, so the level records that
                                // help was seen.
                                m_Level.isPrompted = true;
                                promptForm.text.text = m_Level.prompt;
                                EventTriggerListener.Get(promptForm.closeButton).onClick = (n) => { promptUI.OnClose(); };
                            }
                        }
                    }
                    break;
                case (ushort)GameMessage.Strategy:
                    CheckStrategy();
                    break;
                case (ushort)GameMessage.ReopenLevel:
                    // Changing to the procedure's own type restarts the current level.
                    ChangeState(GetType());
                    break;
                case (ushort)GameMessage.ReturnMainForm:
                    ChangeState<Procedure_GameMainInterface>();
                    break;
                case (ushort)GameMessage.SkipLevel:
                    // The skip runs only if the player confirms. It marks the level written and
                    // saves, and the cancel action does nothing.
                    MessageBox.Create("确定要跳过关卡吗？", () =>
                    {
                        m_Level.isWritten = true;
                        //保存
                        GameManager.Instance.SaveData();
                        EnterNextLevel();
                    }, () => {  });
                    break;
                case (ushort)GameMessage.Cheat:
                    // Cheat runs on every request; the branch only sets isCheated on the first
                    // one.
                    if (!m_Level.isCheated)
                    {
                        m_Level.isCheated = true;
                        Cheat();
                    }
                    else
                        Cheat();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hook for the strategy button; the base does nothing.
        /// </summary>
        protected virtual void CheckStrategy()
        {

        }

        protected virtual void LevelConclusion(ConclusionForm conclusionForm, Answer answer)
        {
            // The base conclusion shows only the answer's text, with the image hidden. The
            // continue button closes the form and then advances.
            conclusionForm.graphicImage.gameObject.SetActive(false);
            conclusionForm.text.text = answer.conclusion;

            //结论回调
            EventTriggerListener.Get(conclusionForm.continueButton).onClick = (n) =>
            {
                conclusionForm.Target.OnClose();
                EnterNextLevel();
            };
        }

        protected virtual void EnterNextLevel()
        {
            // The level is the last when its number equals the count minus one, e.g. number 8 of 9
            // levels. In that case the test is marked finished and saved, and the state change
            // runs from the callback of a message box created with 0.75f.
            if (GameManager.Instance.GetLevelNumber(m_Level.levelName) == GameManager.Instance.GetLevelCount() - 1)
            {
                GameManager.Instance.isFinishTest = true;
                //保存
                GameManager.Instance.SaveData();
                //消息盒子
                MessageBox.Create("计算成绩中...", 0.75f, () => { ChangeState(NextLevelType); });
            }
            else
            {
                //切换下一流程
                ChangeState(NextLevelType);
            }
        }

        /// <summary>
        /// Hook called for every cheat request; the base does nothing.
        /// </summary>
        protected virtual void Cheat()
        {

        }

        /// <summary>
        /// Hook that returns null in the base.
        /// </summary>
        public virtual string GetProcessRecords()
        {
            return null;
        }
    }
}

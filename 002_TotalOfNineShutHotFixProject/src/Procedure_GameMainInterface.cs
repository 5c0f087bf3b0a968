/*
 * Runs the main-interface state. On entry it subscribes to four GameMessages, opens GameMainForm,
 * fills it with the level transcript and the unlocked eggs, and then saves, which stores any egg
 * triggers GetAllEggs has just set. HandleMessage turns those messages into a level change, a
 * level reset, a confirmed retake or a screenshot share. OnLeave closes the form and unregisters
 * the handler so that messages stop reaching this state once it is left.
 */
using static Framework;
using UnityGameFramework.Runtime;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_GameMainInterface : Procedure
    {
        HotFix_Message hotFix_Message;
        

        /// <summary>
        /// These are the IDs passed to SetMsgs, and HandleMessage's switch handles the same four.
        /// </summary>
        readonly ushort[] msgs = new ushort[]
        {
            (ushort)GameMessage.EnterLevelOfName,
            (ushort)GameMessage.ResetLevelOfName,
            (ushort)GameMessage.Retake,
            (ushort)GameMessage.ShareTranscript,
     
        };

        HotFix_UI m_MainForm;
        Coroutine ss_Cor;
        GameMainForm m_GameMainForm;
        public override void OnEnter()
        {
            
            base.OnEnter();
            Debug.Log("main interface");
            hotFix_Message = new HotFix_Message(HandleMessage);
            hotFix_Message.SetMsgs(msgs);
            hotFix_Message.Regis();

            //打开主界面首页
            m_MainForm = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>(
            "GameMainForm", AcquireObjectType.Normal);

            GameMainForm gameMainForm = m_MainForm.TargetInstance as GameMainForm;
            if(gameMainForm!=null)
            {
                // Kept for the share handler, which uses it without a check. It stays unset when
                // the opened form is not a GameMainForm.
                m_GameMainForm = gameMainForm;
                gameMainForm.ShowTranscript(GameManager.Instance.GetAllLevels());
                gameMainForm.ShowEggs(GameManager.Instance.GetAllEggs());
            }

            // Saving here stores the egg triggers that GetAllEggs may have set just above.
            GameManager.Instance.SaveData();
        }

        public override void OnLeave()
        {
            base.OnLeave();
            
            //关闭主界面首页
            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameMainForm",
                AcquireObjectType.Normal).OnClose();
            if (hotFix_Message != null)
            {
                hotFix_Message.Unregis();
                hotFix_Message = null;
            }
        }

        void HandleMessage(MessageBase msg)
        {
            switch (msg.MsgID)
            {
                case (ushort)GameMessage.EnterLevelOfName:
                    // Only a string payload that names an existing level changes state; any other
                    // payload is ignored.
                    if (msg.value is string levelName)
                    {
                        Level level = GameManager.Instance.GetLevel(levelName);
                        if(level!=null)
                        {
                            ChangeState(level.procedureType);
                        }
                    }                 
                    break;
                case (ushort)GameMessage.ResetLevelOfName:
                    if (msg.value is string levelname)
                    {
                        Level level = GameManager.Instance.GetLevel(levelname);
                        if (level != null)
                        {
                            level.Reset();
                        }
                    }
                    break;
                case (ushort)GameMessage.Retake:
                    // Confirming wipes all saved data and restarts at level one, and the empty
                    // second callback makes cancelling do nothing.
                    MessageBox.Create("重考会彻底清除所有记录，然后重考，是否确定？",()=> 
                    {
                        GameManager.Instance.Retake();
                        ChangeState<Procedure_Level1>();
                    },()=> 
                    {
                    });
                    break;
                // 分享
                case (ushort)GameMessage.ShareTranscript:
                    // A share still in progress is stopped first, so only one screenshot coroutine
                    // runs and ss_Cor refers to the latest one.
                    if(ss_Cor!=null)
                    {
                        Framework.Mono.KillCoroutine(ss_Cor);
                        ss_Cor = null;
                    }
                    // The retake and share buttons are hidden and sharedHide is shown for the
                    // capture. The callback passed to ShareScreenshot restores all three.
                    m_GameMainForm.retakeButton.gameObject.SetActive(false);
                    m_GameMainForm.shareButton.gameObject.SetActive(false);
                    m_GameMainForm.sharedHide.gameObject.SetActive(true);
                    ss_Cor = Framework.Mono.StartCor(Utility.Other.ShareScreenshot(() => 
                    {
                        m_GameMainForm.retakeButton.gameObject.SetActive(true);
                        m_GameMainForm.shareButton.gameObject.SetActive(true);
                        m_GameMainForm.sharedHide.gameObject.SetActive(false);
                    }));
                    break;
                default:
                    break;
            }
        }
    }
}

/*
 * Waits on the preface screen: entry registers a handler for the ContinueButton message and opens
 * GamePrefaceForm, and leaving disposes that form and unregisters the handler. When continue
 * arrives, a player who has finished the test goes to the main interface; otherwise play resumes
 * at the first level not yet written, or at the main interface once every level is written.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_BeforeGaming : Procedure
    {
        private ushort[] m_Msgs = new ushort[] { 
            (ushort)GameMessage.ContinueButton
        };

        /// <summary>
        /// Recreated on each entry and released on leave, so a later entry registers a fresh
        /// handler.
        /// </summary>
        private HotFix_Message hotFix_Message;

        public override void OnEnter()
        {
            base.OnEnter();
            Debug.Log("BeforeGaming");
            hotFix_Message = new HotFix_Message(HandleMessage);
            hotFix_Message.SetMsgs(m_Msgs);
            hotFix_Message.Regis();
            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GamePrefaceForm");
        }

        public override void OnLeave()
        {
            base.OnLeave();
            // Obtains the preface form through the same open call used on entry and calls OnDes on
            // it.
            HotFix_UI gamePrefaceForm = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GamePrefaceForm");
            gamePrefaceForm.OnDes();

            if (hotFix_Message != null)
            {
                hotFix_Message.Unregis();
                hotFix_Message = null;
            }
        }

        private void HandleMessage(MessageBase msg)
        {
            switch (msg.MsgID)
            {
                case (ushort)GameMessage.ContinueButton:

                    

                    if (GameManager.Instance.isFinishTest)
                    {
                        ChangeState<Procedure_GameMainInterface>();                       
                    }
                    else
                    {
                        // Levels are scanned in list order; the first with isWritten false is
                        // entered, and the return skips the fallback to the main interface.
                        var levels = GameManager.Instance.GetAllLevels();
                        for (int i = 0; i < levels.Count; i++)
                        {
                            if (!levels[i].isWritten)
                            {
                                ChangeState(levels[i].procedureType);
                                return;
                            }
                        }

                        ChangeState<Procedure_GameMainInterface>();
                    }
                    break;
                default:
                    break;
            }
        }
    }

}

/*
 * Level six is a timed grid of the numbers 1 to 9 in shuffled positions; the static Instance and
 * Form point at the running level and its form only between OnEnter and OnLeave. Presses must
 * climb in value, and a press below an already pressed number releases the higher ones. The first
 * press of 1 starts a countdown whose expiry restarts the level, while OnUpdate polls for all nine
 * pressed, saves the result and offers the next level. Pressing exactly one diagonal activates egg
 * 5 and stops the countdown.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level6 : Procedure_Level
    {
        public GameLevel6Form Form { get; private set; }
        public static Procedure_Level6 Instance;
        private List<Lv6Number> lv6Numbers;

        
        protected override System.Type NextLevelType => typeof(Procedure_Level7);
        /// <summary>
        /// gameBeginning turns true on the first press of 1, so the countdown starts once per
        /// attempt.
        /// </summary>
        bool gameBeginning;
        bool win;
        /// <summary>
        /// lost is set when time runs out and stops OnUpdate's win check.
        /// </summary>
        bool lost;
        /// <summary>
        /// cor holds the running countdown so a win, a leave or the egg can stop it.
        /// </summary>
        Coroutine cor;
        /// <summary>
        /// useTimer holds the last tick index reached; -1 marks a cheated run and is saved
        /// unchanged on a win.
        /// </summary>
        int useTimer;

        public override void OnEnter()
        {
            base.OnEnter();
            Instance = this;
            Form = null;
            gameBeginning = false;
            win = false;
            lost = false;
            useTimer = 0;

            lv6Numbers = new List<Lv6Number>();
            // Numbers 1 to 9 start unpressed and without alwaysVisible; after the shuffle each
            // index is rewritten to its new list position, the same position CheckEgg reads.
            for (int i = 0; i < 9; i++)
            {
                lv6Numbers.Add(new Lv6Number { index = i, number = i + 1, isPressed = false, alwaysVisible = false });
            }
            Utility.Math.RandomList(lv6Numbers);
            for (int i = 0; i < lv6Numbers.Count; i++)
            {
                lv6Numbers[i].index = i;
            }

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel6Form");
            if (ui)
            {
                GameLevel6Form gameLevel6Form = ui.TargetInstance as GameLevel6Form;
                if (gameLevel6Form != null)
                {
                    Form = gameLevel6Form;
                    gameLevel6Form.FillInLevel(m_Level);
                    gameLevel6Form.FillIn(lv6Numbers);
                    gameLevel6Form.Animation();
                }
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // After a timeout the level only waits for its restart box and never reports a win.
            if (lost) return;
            if (!win)
            {
                // Any unpressed number returns early, so the win block runs only once all nine are
                // pressed, and the win flag keeps it from repeating on later frames.
                for (int i = 0; i < lv6Numbers.Count; i++)
                {
                    if (!lv6Numbers[i].isPressed) return;
                }

                //win
                win = true;
                m_Level.isWritten = true;
                m_Level.isCompleted = true;
                m_Level.useTimer = useTimer;
                GameManager.Instance.SaveData();
                MessageBox.Create(
                        "太厉害了！",
                        () => ////没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                        {
                            EnterNextLevel();
                        });

                // Stops the countdown, whose completion callback would otherwise mark the level
                // lost.
                Framework.Mono.KillCoroutine(ref cor);
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
            Instance = null;
            Form = null;
            gameBeginning = false;
            win = false;
            lost = false;
            // The countdown is stopped on leave too, since its tick callback calls Form, which is
            // now null.
            Framework.Mono.KillCoroutine(ref cor);

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel6Form");
            ui.OnClose();
        }

        protected override void CheckStrategy()
        {
            base.CheckStrategy();
            // Each child of strategyHolder that carries a HotFix_UIElement has its
            // StrategyImageHolder deactivated; children without one are skipped.
            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("StrategyForm6");
            if (ui)
            {
                StrategyForm strategyForm = ui.TargetInstance as StrategyForm;
                if (strategyForm != null)
                {
                    strategyForm.FillInStrategy(m_Level);
                    //隐藏示意图
                    for (int i = 0; i < strategyForm.strategyHolder.transform.childCount; i++)
                    {
                        HotFix_UIElement strategyInstanceUIElement = strategyForm.strategyHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                        if (strategyInstanceUIElement)
                        {
                            Transform strategyImageHolder = strategyInstanceUIElement.GetChild("StrategyImageHolder");
                            if (strategyImageHolder)
                            {
                                strategyImageHolder.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            };
        }

        protected override void Cheat()
        {
            base.Cheat();
            MessageBox.Create("是否召唤作弊大神？",
                    () => ////没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                    {
                        // Confirming sets useTimer to -1, which the tick callback then leaves
                        // alone, and asks the form to show every number; the numbers still have to
                        // be pressed in order to win.
                        useTimer = -1;
                        Form.ShowAllNumber();
                    },
                    () => //没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                    {
                        
                    });
        }

        private void bl()
        {
            EnterNextLevel();
        }

        /// <summary>
        /// A press is accepted only if no pressed number is larger; otherwise every pressed number
        /// above it is released and the pressed one is left as it was. Example: with 1, 2 and 4
        /// pressed, pressing 3 releases 4 and leaves 3 unpressed, so values need not be consecutive
        /// but must rise.
        /// </summary>
        public void PressNumber(Lv6Number lv6Number)
        {
            bool select = true;
            for (int i = 0; i < lv6Numbers.Count; i++)
            {
                if (lv6Numbers[i].isPressed && lv6Numbers[i].number > lv6Number.number)
                {
                    select = false;
                    break;
                }
            }

            if (select)
            {
                lv6Number.isPressed = true;
            }
            else
            {
                for (int i = 0; i < lv6Numbers.Count; i++)
                {
                    if (lv6Numbers[i].isPressed && lv6Number.number < lv6Numbers[i].number)
                        lv6Numbers[i].isPressed = false;
                }
            }

            // Only the first press of 1 starts the countdown, and that number stays visible from
            // then on; earlier presses of other numbers start nothing.
            if(!gameBeginning)
            {
                if(lv6Number.number == 1)
                {
                    gameBeginning = true;
                    lv6Number.alwaysVisible = true;
                    // The tick shows the remaining count as 20 - i - 1, e.g. 19 for i = 0; the
                    // completion callback marks the level lost and its box re-enters this same
                    // state type to restart.
                    cor = Framework.Mono.IntervalTodo(20, 1, (i) =>
                    {
                        if(useTimer!= -1)
                            useTimer = i;
                        Form.UpdateTimer(20 - i - 1);
                    },() => 
                    {
                        lost = true;
                        MessageBox.Create(
                                "时间到！",
                                () => ////没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                                {
                                    ChangeState(GetType());
                                },null,"重来");
                        
                    });
                }
                
            }
            // The form is refilled after every press so released and newly pressed numbers redraw
            // together.
            Form.FillIn(lv6Numbers);
            CheckEgg();
        }

        StringBuilder sb = new StringBuilder();
        
        /// <summary>
        /// Joins the positions of pressed numbers into a string and matches it whole against the
        /// two diagonals, so the egg needs exactly three pressed cells; one extra or missing press
        /// makes it fail.
        /// </summary>
        private void CheckEgg()
        {
            sb.Clear();
            for (int i = 0; i < lv6Numbers.Count; i++)
            {
                if (lv6Numbers[i].isPressed)
                {
                    // Positions are appended in ascending order, so the diagonals read "048" and
                    // "246".
                    sb.Append(i);
                }
            }
            bool isEgg = false;
            //斜线
            string pressedIndices = sb.ToString();
            if (Regex.IsMatch(pressedIndices, @"^(048|084|408|480|804|840)$"))
            {
                isEgg = true;
            }
            if (!isEgg)
            {
                if (Regex.IsMatch(pressedIndices, @"^(246|264|426|462|624|642)$"))
                {
                    isEgg = true;
                }
            }

            if (isEgg)
            {
                // The countdown stops only when ActivationEgg returns true.
                if (GameManager.Instance.ActivationEgg(5, "为什么，你是怎么想到的？"))
                {
                    Framework.Mono.KillCoroutine(ref cor);
                }
            }
        }
    }
}

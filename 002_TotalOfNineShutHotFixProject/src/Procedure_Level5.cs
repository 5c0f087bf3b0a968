/*
 * Builds a 3×3 grid of Lv5Number cells, all set to 9, and opens GameLevel5Form with it. The
 * player's first pick flips that cell to reveal its number, then 15 random swaps follow, and the
 * next press is a guess at where the picked cell ended up. PressNumber drives both phases through
 * m_Running and m_Done, chaining timed steps on Framework.Mono. A correct guess saves and either
 * activates egg 4 or moves to Procedure_Level6; a wrong guess restarts this procedure.
 * GetRandomNumber supplies swap partners from orthogonal neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Framework;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Unity.Mathematics;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level5 : Procedure_Level
    {
        /// <summary>
        /// Set in OnEnter and cleared in OnLeave.
        /// </summary>
        public static Procedure_Level5 Instance;

        protected override Type NextLevelType
        {
            get
            {
                return typeof(Procedure_Level6);
            }
        }

        /// <summary>
        /// The cell picked first. Later presses are compared with it by reference, and swaps move
        /// this same object, so it follows the picked cell.
        /// </summary>
        public Lv5Number TargetNumber { get; private set; } = null;

        public GameLevel5Form Form { get; private set; } = null;

        /// <summary>
        /// Row-major list in which position k holds the cell whose index is k; the swap step keeps
        /// this true so that neighbour lookups stay correct.
        /// </summary>
        private List<Lv5Number> lv5Numbers;

        /// <summary>
        /// m_Running blocks new picks while the reveal and shuffle run. m_Done allows the final
        /// guess only after the shuffle has ended.
        /// </summary>
        private bool m_Running = false;

        private bool m_Done = false;

        /// <summary>
        /// Reset to true on enter and on leave, and set to false when the reveal starts. Every
        /// scheduled step of the reveal and shuffle is given a predicate that reads it.
        /// </summary>
        private bool corLocked = true;

        public override void OnEnter()
        {
            base.OnEnter();

            Instance = this;

            m_Running = false;
            m_Done = false;
            TargetNumber = null;
            Form = null;

            corLocked = true;

            lv5Numbers = new List<Lv5Number>();
            int index = 0;
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 3; x++)
                {
                    // All nine cells start with the number 9.
                    lv5Numbers.Add(new Lv5Number() { index = index, indexv2 = new int2(x, y), number = 9 });
                    index++;
                }
            }

            HotFix_UI formScript = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel5Form", AcquireObjectType.Build);

            if (formScript)
            {
                GameLevel5Form formClassScript = formScript.TargetInstance as GameLevel5Form;

                if (formClassScript != null)
                {
                    Form = formClassScript;

                    formClassScript.FillInLevel(m_Level);
                    formClassScript.FillIn(lv5Numbers);
                    formClassScript.Animation();
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            Instance = null;

            m_Running = false;
            m_Done = false;
            Form = null;
            TargetNumber = null;

            corLocked = true;

            // Fetches the form through the same open call used in OnEnter and closes it.
            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel5Form", AcquireObjectType.Build).OnClose();
        }

        protected override void CheckStrategy()
        {
            base.CheckStrategy();

            HotFix_UI strategyFormHotFix_UI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("StrategyForm5", AcquireObjectType.Build);

            if (strategyFormHotFix_UI)
            {
                StrategyForm strategyForm = strategyFormHotFix_UI.TargetInstance as StrategyForm;
                
                if(strategyForm != null)
                {
                    strategyForm.FillInStrategy(m_Level);

                    for (int i = 0; i < strategyForm.strategyHolder.transform.childCount; i++)
                    {
                        var element = strategyForm.strategyHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                        if(element)
                        {
                            var holder = element.GetChild("StrategyImageHolder");
                            if(holder)
                            {
                                // Hides each row's image holder, so this level's strategy shows
                                // without pictures.
                                holder.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        protected override void Cheat()
        {
            base.Cheat();

            MessageBox.Create("是否召唤作弊大神？", () => {

                // Gives the answer only after the shuffle has finished, as the target's 1-based
                // sibling position; for example, sibling index 4 reads as 5.
                if (TargetNumber != null)
                {
                    if (m_Done)
                    {
                        MessageBox.Create($"第{TargetNumber.target.TargetUIElement.transform.GetSiblingIndex() + 1}个（左->右，上->下）", () => { });
                    }
                    else
                    {
                        MessageBox.Create("请等待打乱结束！", () => { });
                    }
                }
                else
                    MessageBox.Create("你还没有选中小明啊", () => { });

            }, () => {

            });
        }

        public void PressNumber(Lv5Number lv5Number)
        {
            // After the shuffle, any press is the final guess. Before the shuffle, only the first
            // press made while nothing is running starts the round.
            if(m_Done)
            {
                if(lv5Number == TargetNumber)
                {
                    m_Level.isWritten = true;
                    m_Level.isCompleted = true;
                    GameManager.Instance.SaveData();
                    // Completion is saved first. The success dialog and the move to the next level
                    // come only when ActivationEgg returns false.
                    if(!GameManager.Instance.ActivationEgg(4, "辛亏你没来参赛，要不然这届魁地奇最佳找球手就不是我了\n\t\t————哈栗菠特"))
                    {
                        MessageBox.Create("太厉害了！", () => EnterNextLevel());
                    }
                }
                else
                {
                    // A wrong guess offers a restart that changes state to this same procedure
                    // type.
                    MessageBox.Create("错了！", () => ChangeState(GetType()), null, "重来");
                }
            }
            else
            {
                // Presses during the reveal and shuffle are dropped. Once a target is set, further
                // presses do nothing until m_Done is true.
                if (m_Running == true)
                    return;
                if(TargetNumber == null)
                {
                    TargetNumber = lv5Number;
                    Lv5Number tmpNumber = null;
                    Lv5Number tmpTarget = null;
                    m_Running = true;

                    corLocked = false;

                    // Reveal timeline: the cell flips to X scale −1 over 0.25 s; after 0.27 s the
                    // number is shown; 1.25 s later the flip back starts and the number is hidden
                    // 0.125 s into it; then 0.27 s plus 1 s pass before 15 swaps run at 0.3 s
                    // intervals.
                    TargetNumber.target.TargetUIElement.transform.DOScaleX(-1, 0.25f);
                    Framework.Mono.WaitTodo(0.27f, () => {
                        TargetNumber.target.numberImage.gameObject.SetActive(true);
                        Framework.Mono.WaitTodo(1.25f, () => {

                            Framework.Mono.WaitTodo(0.125f, () => {
                                TargetNumber.target.numberImage.gameObject.SetActive(false);
                            }, true, () => corLocked == false);
                            TargetNumber.target.TargetUIElement.transform.DOScaleX(1, 0.25f);
                            Framework.Mono.WaitTodo(0.27f, () => {

                                Framework.Mono.WaitTodo(1f, () => {

                                    // Each tick picks one of three swaps with roughly equal odds:
                                    // the target with a random neighbour, a random cell with a
                                    // random neighbour, or two random cells anywhere. In the last
                                    // case both can be the same cell, which leaves the data
                                    // unchanged.
                                    Framework.Mono.IntervalTodo(15, 0.3f, i => {

                                        float randomValue = UnityEngine.Random.value;

                                        if (randomValue >= 0.666f)
                                        {
                                            //交换目标号和自身的位置

                                            tmpNumber = TargetNumber;

                                            tmpTarget = GetRandomNumber(tmpNumber);
                                        }
                                        else if (randomValue >= 0.333f)
                                        {
                                            tmpNumber = lv5Numbers[UnityEngine.Random.Range(0, lv5Numbers.Count)];

                                            tmpTarget = GetRandomNumber(tmpNumber);
                                        }
                                        else
                                        {
                                            tmpNumber = lv5Numbers[UnityEngine.Random.Range(0, lv5Numbers.Count)];
                                            tmpTarget = lv5Numbers[UnityEngine.Random.Range(0, lv5Numbers.Count)];
                                        }

                                        if (tmpTarget != null)
                                        {
                                            // The form animates the two elements over 0.2 s, then
                                            // the list entries and the index fields are swapped.
                                            // Example: for cells at 2 and 5, the result is list[5]
                                            // = tmpNumber, list[2] = tmpTarget, tmpNumber.index =
                                            // 5 and tmpTarget.index = 2. tmpNumber.index must be
                                            // read before it is overwritten.
                                            Form.SwapPositionNumber(tmpNumber.target, tmpTarget.target, 0.2f);
                                            int oldIndex = tmpNumber.index;
                                            int2 oldIndexv2 = tmpNumber.indexv2;
                                            lv5Numbers[tmpTarget.index] = tmpNumber;
                                            lv5Numbers[tmpNumber.index] = tmpTarget;
                                            tmpNumber.index = tmpTarget.index;
                                            tmpNumber.indexv2 = tmpTarget.indexv2;
                                            tmpTarget.index = oldIndex;
                                            tmpTarget.indexv2 = oldIndexv2;
                                        }

                                    }, () => {
                                        // Runs after the last swap: picks are no longer blocked,
                                        // and the next press becomes the guess.
                                        m_Running = false;
                                        m_Done = true;
                                    }, () => corLocked == false);

                                }, true, () => corLocked == false);

                            }, true, () => corLocked == false);

                        }, true, () => corLocked == false);


                    }, true, () => corLocked == false);
                }
            } 
        }

        /// <summary>
        /// Picks a random orthogonal neighbour of the given cell, using the same index arithmetic
        /// as the level 3 grid, with width √9 = 3. In a 3×3 grid every cell has two to four
        /// neighbours, so the list is never empty.
        /// </summary>
        public Lv5Number GetRandomNumber(Lv5Number lv5Number)
        {
            int left = lv5Number.index - 1;
            int right = lv5Number.index + 1;
            int top = lv5Number.index - (int)(math.sqrt(lv5Numbers.Count));
            int bottom = lv5Number.index + (int)(math.sqrt(lv5Numbers.Count));

            List<Lv5Number> neighbours = new List<Lv5Number>();

            if (left >= 0 && left < lv5Numbers.Count)
            {
                var lv = lv5Numbers[left];
                // Left and right count only when in the same row; top and bottom need only the
                // range check. For example, corner cell 0 yields right neighbour 1 and bottom
                // neighbour 3.
                if (lv.indexv2.y == lv5Number.indexv2.y)
                    neighbours.Add(lv);
            }

            if (right >= 0 && right < lv5Numbers.Count)
            {
                var lv = lv5Numbers[right];
                if (lv.indexv2.y == lv5Number.indexv2.y)
                    neighbours.Add(lv);
            }

            if (top >= 0 && top < lv5Numbers.Count)
            {
                var lv = lv5Numbers[top];
                neighbours.Add(lv);
            }

            if (bottom >= 0 && bottom < lv5Numbers.Count)
            {
                var lv = lv5Numbers[bottom];
                neighbours.Add(lv);
            }

            // Integer Random.Range excludes the maximum, so each neighbour is equally likely.
            return neighbours[UnityEngine.Random.Range(0, neighbours.Count)];
        }
    }
}

/*
 * Level nine is a 6 by 6 grid of numbers that must all end up as 1. Entry builds an all-ones grid,
 * replaces it with the lv9Data layout when that asset has text, and shows it in GameLevel9Form.
 * DragNumber either splits a number evenly into the empty cells beside it or merges it with a run
 * of equal neighbours, and both moves keep the grid's total unchanged. OnUpdate polls for the win,
 * saves the step count and offers the main interface.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.EventSystems;
using static TotalOfNineShut_HotFix_Project.Procedure_Level9;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level9 : Procedure_Level
    {
        public GameLevel9Form Form { get; private set; }
        public static Procedure_Level9 Instance;

        /// <summary>
        /// Left and Right move one index within a row; Up and Down move 6 indices across rows.
        /// </summary>
        public enum NumberDragDir
        {
            Left,
            Right,
            Up,
            Down
        }
        protected override System.Type NextLevelType => typeof(Procedure_GameMainInterface);
        /// <summary>
        /// Cells are in row-major order, index = y * 6 + x, and index, index_x and index_y must
        /// agree with the list position for neighbour lookups to work.
        /// </summary>
        private List<Lv9Number> lv9Numbers;
        bool gamewin;
        /// <summary>
        /// Counts accepted moves; once a cheat or reset sets it to -1 it stays there.
        /// </summary>
        int stepNumber;

        public override void OnEnter()
        {
            base.OnEnter();
            Instance = this;
            Form = null;
            gamewin = false;
            stepNumber = 0;

            lv9Numbers = new List<Lv9Number>();
            int index = 0;
            // Default grid of 36 cells of 1 with parent 1; it is kept only when the lv9Data text
            // is empty, and then the first OnUpdate already sees a win.
            for (int y = 0; y < 6; y++)
            {
                for (int x = 0; x < 6; x++)
                {
                    lv9Numbers.Add(new Lv9Number { index = index, index_x = x, index_y = y, number = 1, parent = 1 });
                    index++;
                }
            }
            
            string json = Framework.Resource.GetTextAsset("lv9Data").text;
            if(!json.IsNullOrEmpty())
            {
                // The loaded list replaces the default entirely, so its cells must carry
                // consistent index, index_x and index_y values.
                var accesser = LitJson.JsonMapper.ToObject<Accesser_Level9>(json);
                lv9Numbers = accesser.lv9Numbers;
            }

            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel9Form");
            if (ui)
            {
                GameLevel9Form gameLevel9Form = ui.TargetInstance as GameLevel9Form;
                if(gameLevel9Form != null)
                {
                    Form = gameLevel9Form;
                    gameLevel9Form.FillInLevel(m_Level);
                    gameLevel9Form.FillIn(lv9Numbers);
                    gameLevel9Form.Animation();
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
            Instance = null;
            Form = null;
            gamewin = false;
            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel9Form");
            ui.OnClose();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Space rebuilds an all-ones grid, which the win check then accepts on the same frame;
            // like the cheat, it marks the run with -1 steps and shows the new grid.
            if(Input.GetKeyDown(KeyCode.Space))
            {
                stepNumber = -1;
                lv9Numbers = new List<Lv9Number>();
                for (int i = 0, y = 0; y < 6; y++)
                {
                    for (int x = 0; x < 6; x++)
                    {
                        lv9Numbers.Add(new Lv9Number { index = i, index_x = x, index_y = y, number = 1, parent = 1 });
                        i++;
                    }
                }
                Form.FillIn(lv9Numbers);
            }

            // gamewin keeps the check and the save from repeating on every frame after a win.
            if (gamewin) return;
            if (lv9Numbers != null)
            {
                bool win = true;
                // Every cell must be exactly 1; an empty cell (0) fails the check as well.
                for (int i = 0; i < lv9Numbers.Count; i++)
                {
                    if (lv9Numbers[i].number != 1)
                    {
                        win = false;
                        break;
                    }
                }

                if (win)
                {
                    gamewin = true;
                    m_Level.isWritten = true;
                    m_Level.isCompleted = true;
                    // The saved stepNumber is -1 when the win came through the cheat or the Space
                    // reset.
                    m_Level.stepNumber = stepNumber;
                    GameManager.Instance.SaveData();
                    MessageBox.Create(
                            "太厉害了！",
                            () => ////没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                            {
                                EnterNextLevel();
                            });
                }
            }

        }

        protected override void CheckStrategy()
        {
            base.CheckStrategy();
            // As in level six, the strategy page opens with each entry's StrategyImageHolder
            // hidden.
            HotFix_UI ui = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("StrategyForm9");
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
                        // Sets every cell to 1 directly, so the next OnUpdate records a win with
                        // -1 steps.
                        stepNumber = -1;
                        for (int i = 0; i < lv9Numbers.Count; i++)
                        {
                            lv9Numbers[i].number = 1;
                        }
                        Form.FillIn(lv9Numbers);
                    },
                    () => //没有传递变量的时候，接收方法用()=>{}，定义方法用(),或用var args,不然会产生void无法转换值类型的错误
                    {
                        
                    });
        }

        /// <summary>
        /// Cells with parent 0 cannot be dragged, and a drag does nothing unless the first
        /// neighbour in that direction is empty (0) or equal to the dragged value; each accepted
        /// move adds a step unless the run is already marked -1, and the grid is redrawn.
        /// </summary>
        public void DragNumber(Lv9Number lv9Number, NumberDragDir dragDir)
        {
            if (lv9Number == null) return;
            if (lv9Number.parent == 0) return;
            var rel_numbers = GetNumbersOfDir(lv9Number, dragDir);
            if (rel_numbers.Count == 0) return;
            // Split: the number is shared between itself and the run of empty cells beside it,
            // using at most number - 1 cells, and only when it divides exactly. Example: 6 with
            // two empty cells gives 6 / 3 = 2, so the source and both cells become 2; with three
            // empty cells 6 / 4 leaves 2 over and the drag is refused; a 1 can never split.
            if (rel_numbers[0].number == 0)
            {
                List<Lv9Number> targetNums = new List<Lv9Number>();
                for (int i = 0; i < rel_numbers.Count; i++)
                {
                    if (rel_numbers[i].number == 0)
                    {
                        targetNums.Add(rel_numbers[i]);
                    }
                    else
                    {
                        break;
                    }
                }

                int targetNum = math.clamp(targetNums.Count, 0, lv9Number.number - 1);
                if (targetNum == 0) return;
                int divisor = lv9Number.number / (targetNum + 1);
                int overNumber = lv9Number.number % (targetNum + 1);
                if (overNumber != 0) return;

                lv9Number.number = divisor;
                lv9Number.parent = math.clamp(lv9Number.parent, 2, 2);
                int parent = lv9Number.parent - 1;

                if (parent >= 1)
                    lv9Number.parent = 1;
                else
                {
                    lv9Number.parent = 0;
                    parent = 1;
                }

                for (int i = 0; i < targetNum; i++)
                {
                    targetNums[i].number = divisor;
                    // Split cells get parent 0, so they cannot be dragged themselves, except the
                    // farthest, which receives the parent value computed above.
                    targetNums[i].parent = 0;
                }
                targetNums[targetNum - 1].number += overNumber;
                targetNums[targetNum - 1].parent = parent;

                if (stepNumber != -1)
                    stepNumber += 1;
            }
            else if (rel_numbers[0].number == lv9Number.number)
            {
                // Merge: the source and the run of neighbours equal to it are summed into the
                // farthest cell of the run, and the others become empty. Example: dragging a 2
                // right over 2, 2, 3 leaves 0, 0, 6, 3, and the 6's parent becomes 1 plus the
                // parents of both merged cells.
                List<Lv9Number> targetNums = new List<Lv9Number>();
                for (int i = 0; i < rel_numbers.Count; i++)
                {
                    if (rel_numbers[i].number == lv9Number.number)
                    {
                        targetNums.Add(rel_numbers[i]);
                    }
                    else
                    {
                        break;
                    }
                }

                if (targetNums.Count == 0) return;

                int newNum = lv9Number.number;
                lv9Number.number = 0;
                lv9Number.parent = 0;
                int parent = 1;

                for (int i = 0; i < targetNums.Count; i++)
                {
                    newNum += targetNums[i].number;
                    targetNums[i].number = 0;
                    parent += targetNums[i].parent;
                    targetNums[i].parent = 0;
                }
                targetNums[targetNums.Count - 1].number = newNum;
                targetNums[targetNums.Count - 1].parent = parent;

                if (stepNumber != -1)
                    stepNumber += 1;
            }
            Form.FillIn(lv9Numbers);
        }

        /// <summary>
        /// Walks from the cell one step at a time in the given direction and returns the cells
        /// passed, nearest first, stopping when the index leaves the list. Left and Right also stop
        /// at a row change, e.g. Left from index 6 (x 0, y 1) reaches index 5 in row 0 and returns
        /// an empty list.
        /// </summary>
        public List<Lv9Number> GetNumbersOfDir(Lv9Number lv9Number, NumberDragDir dragDir)
        {
            Lv9Number rel = null;
            List<Lv9Number> rels = new List<Lv9Number>();
            int targetIndex = lv9Number.index;
            while (true)
            {
                switch (dragDir)
                {
                    case NumberDragDir.Left:
                        targetIndex--;
                        break;
                    case NumberDragDir.Right:
                        targetIndex++;
                        break;
                    case NumberDragDir.Up:
                        targetIndex -= 6;
                        break;
                    case NumberDragDir.Down:
                        targetIndex += 6;
                        break;
                    default:
                        break;
                }

                rel = GetNumber(targetIndex);
                if (rel == null)
                {
                    break;
                }
                if (dragDir == NumberDragDir.Left || dragDir == NumberDragDir.Right)
                {
                    if (rel.index_y != lv9Number.index_y)
                        return rels;
                }

                rels.Add(rel);
            }

            return rels;
        }

        /// <summary>
        /// Returns the cell at that list position, or null outside the list, which is how
        /// GetNumbersOfDir finds the top and bottom edges.
        /// </summary>
        public Lv9Number GetNumber(int index)
        {
            if (index >= 0 && index < lv9Numbers.Count)
                return lv9Numbers[index];
            else return null;
        }

        public void PressNumber(Lv9Number lv9Number)
        {
        }
    }
}

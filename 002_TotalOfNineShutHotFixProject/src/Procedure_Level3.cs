/*
 * Runs a 3×3 number grid in which pressing a cell calls Upgrade on it and on its orthogonal
 * neighbours; the level is won when all nine values are equal. OnEnter builds the grid and
 * scrambles it with random presses before any form exists. It then opens GameLevel3Form and hands
 * it the list. OnUpdate checks for the win every frame, saves progress and offers the move to
 * Procedure_Level4. CheckStrategy wires hint images to captioned enlarged views, and Cheat sets
 * the grid to a solved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Framework;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Unity.Mathematics;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Level3 : Procedure_Level
    {
        /// <summary>
        /// Set to this in OnEnter and cleared in OnLeave.
        /// </summary>
        public static Procedure_Level3 Instance;

        public GameLevel3Form Form = null;

        /// <summary>
        /// The grid is stored row-major: element k has index k and indexv2 (k % 3, k / 3).
        /// PressNumber's neighbour arithmetic depends on this layout.
        /// </summary>
        private List<Lv3Number> lv3Numbers;

        /// <summary>
        /// Latches the win so that OnUpdate saves and shows the message box once, not every frame.
        /// </summary>
        private bool win = false;

        protected override Type NextLevelType
        {
            get
            {
                return typeof(Procedure_Level4);
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            Instance = this;
            // Form is cleared before scrambling so that the PressNumber calls below skip FillIn;
            // it is assigned only after the form is opened.
            Form = null;

            win = false;

            lv3Numbers = new List<Lv3Number>();
            int index = 0;
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 3; x++)
                {
                    // Example: x = 2, y = 1 gives index 5. Every cell starts at 9.
                    lv3Numbers.Add(new Lv3Number() { index = index, indexv2 = new int2(x, y), number = 9 });
                    index++;
                }
            }

            for (int i = 0; i < lv3Numbers.Count; i++)
            {
                // Integer Random.Range excludes the upper bound, so each cell is pressed 1 to 8
                // times, and each press also affects that cell's neighbours.
                int count = UnityEngine.Random.Range(1, 9);
                for (int j = 0; j < count; j++)
                {
                    PressNumber(lv3Numbers[i]);
                }
            }

            HotFix_UI formScript = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel3Form", AcquireObjectType.Build);

            if (formScript)
            {
                GameLevel3Form formClassScript = formScript.TargetInstance as GameLevel3Form;

                if (formClassScript != null)
                {
                    Form = formClassScript;

                    // The form receives the level data first, then the scrambled numbers, then the
                    // intro animation.
                    formClassScript.FillInLevel(m_Level);
                    formClassScript.FillIn(lv3Numbers);
                    formClassScript.Animation();
                }
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if(!win)
            {
                // Every value is compared with the first one; -1 marks that no first value has
                // been read yet.
                bool allEqual = true;
                int firstNumber = -1;
                for (int i = 0; i < lv3Numbers.Count; i++)
                {
                    if(firstNumber == -1)
                    {
                        firstNumber = lv3Numbers[i].number;
                    }
                    else
                    {
                        if(firstNumber != lv3Numbers[i].number)
                        {
                            allEqual = false;
                            break;
                        } 
                    }
                }

                if(allEqual)
                {
                    win = true;
                    // Progress is marked and saved before the dialog appears; EnterNextLevel runs
                    // only from the dialog's callback.
                    m_Level.isWritten = true;
                    m_Level.isCompleted = true;
                    GameManager.Instance.SaveData();
                    MessageBox.Create("太厉害了！", () => EnterNextLevel());
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            Instance = null;

            Form = null;

            win = false;

            // Fetches the form through the same open call used in OnEnter and closes what it
            // returns.
            Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameLevel3Form", AcquireObjectType.Build).OnClose();
        }

        /// <summary>
        /// Each hint image's click shows a larger view with a caption. The caption is chosen by the
        /// strategy row's sibling index (rowIndex) and the image's position inside that row
        /// (imageIndex).
        /// </summary>
        protected override void CheckStrategy()
        {
            base.CheckStrategy();

            HotFix_UI strategyFormHotFix_UI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("StrategyForm3", AcquireObjectType.Build);

            if (strategyFormHotFix_UI)
            {
                StrategyForm strategyForm = strategyFormHotFix_UI.TargetInstance as StrategyForm;
                
                if(strategyForm != null)
                {
                    strategyForm.FillInStrategy(m_Level);

                    // rowIndex and strategyImage are both declared inside their loops, so each
                    // click handler keeps its own row and image.
                    for (int i = 0; i < strategyForm.strategyHolder.transform.childCount; i++)
                    {
                        var element = strategyForm.strategyHolder.transform.GetChild(i).GetComponent<HotFix_UIElement>();
                        if(element)
                        {
                            int rowIndex = element.transform.GetSiblingIndex();
                            var holder = element.GetChild("StrategyImageHolder");
                            if(holder)
                            {
                                for (int j = 0; j < holder.childCount; j++)
                                {
                                    Transform strategyImage = holder.GetChild(j);

                                    EventTriggerListener.Get(strategyImage).onClick = x => {
                                        // imageIndex is read at click time from the image's
                                        // current sibling position. Rows above 2, and image
                                        // positions without a case, show nothing; for example, row
                                        // 0 has a caption only for image 0.
                                        int imageIndex = strategyImage.GetSiblingIndex();
                                        switch (rowIndex)
                                        {
                                            case 0:
                                                // Every handled row saves game data before the
                                                // enlarged view opens, even when the image index has
                                                // no caption.
                                                GameManager.Instance.SaveData();
                                                switch (imageIndex)
                                                {
                                                    case 0:
                                                        AmplificationShowForm.Create("先把四个圆圈的数字点成一样的数字，第一阶段就完成了", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                }
                                                break;
                                            case 1:
                                                GameManager.Instance.SaveData();
                                                switch (imageIndex)
                                                {
                                                    case 0:
                                                        AmplificationShowForm.Create("按图中标记循环点击，直到对角的3和5变成一样的数字", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 1:
                                                        AmplificationShowForm.Create("如图，对角变成了相同数字7，另外两个对角用同样方法，直到相同（例如图中的2）", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 2:
                                                        AmplificationShowForm.Create("再次按图循环点击，直到把两个7变成2，达到四个角数字相等", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 3:
                                                        AmplificationShowForm.Create("如图所示，十字相等，对角相等，到这里，第二阶段就完成了", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                }
                                                break;
                                            case 2:
                                                GameManager.Instance.SaveData();
                                                switch (imageIndex)
                                                {
                                                    case 0:
                                                        AmplificationShowForm.Create("观察图形，如果中点的数字和十字的数字相差不为0、3、6，则按图循环点击，直到差值为0、3、6为止（例如图中，9-2=7，不为0、3、6，所以需要按图示循环点击）", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 1:
                                                        AmplificationShowForm.Create("如图，6-3=3，进行下一步", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 2:
                                                        AmplificationShowForm.Create("按图循环点击，直到3和6变成相同的数字", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                    case 3:
                                                        AmplificationShowForm.Create("到这里，就只剩最后一步了，点击中间数字，直到完成", strategyImage.GetComponent<Image>().sprite);
                                                        break;
                                                }
                                                break;
                                        }
                                    };
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void Cheat()
        {
            base.Cheat();

            // On confirm, every cell becomes 1, so the next OnUpdate finds them equal and runs the
            // normal win path. The second callback does nothing on cancel.
            MessageBox.Create("是否召唤作弊大神？", () => {

                for (int i = 0; i < lv3Numbers.Count; i++)
                {
                    lv3Numbers[i].number = 1;
                }

                Form.FillIn(lv3Numbers);
            }, () => {

            });
        }

        /// <summary>
        /// Calls Upgrade on the pressed cell and on its orthogonal neighbours, then redraws the
        /// form when one is attached. The grid width is the square root of the cell count, which is
        /// 3 for nine cells; so for the centre index 4, the neighbours are 3, 5, 1 and 7.
        /// </summary>
        public void PressNumber(Lv3Number lv3Number)
        {
            int leftIndex = lv3Number.index - 1;
            int rightIndex = lv3Number.index + 1;
            int topIndex = lv3Number.index - (int)(math.sqrt(lv3Numbers.Count));
            int bottomIndex = lv3Number.index + (int)(math.sqrt(lv3Numbers.Count));

            Lv3Number left = GetNumber(leftIndex);
            Lv3Number right = GetNumber(rightIndex);
            Lv3Number bottom = GetNumber(bottomIndex);
            Lv3Number top = GetNumber(topIndex);

            lv3Number.Upgrade();
            // Index ±1 can wrap into another row, so left and right count only when they share the
            // pressed cell's row. For index 3 (x 0, row 1), index 2 lies in row 0 and is left
            // alone.
            if (left != null)
                if (left.indexv2.y == lv3Number.indexv2.y)
                    left.Upgrade();
            if (right != null)
                if (right.indexv2.y == lv3Number.indexv2.y)
                    right.Upgrade();
            // Index ±3 stays in the same column, so top and bottom need only the range check that
            // GetNumber already makes; for index 1, top is -2 and gives null.
            if (bottom != null)
                bottom.Upgrade();
            if (top != null)
                top.Upgrade();

            if(Form != null)
            {
                Form.FillIn(lv3Numbers);
            }
        }

        public Lv3Number GetNumber(int index)
        {
            // Returns null before the grid exists, or for an index outside 0 to Count−1. This is
            // how PressNumber drops neighbours past the grid's edge.
            if (lv3Numbers == null)
                return null;
            if (index < 0 || index >= lv3Numbers.Count)
                return null;

            return lv3Numbers[index];
        }
    }
}

/*
 * Holds the whole game's progress in one static instance: nine levels, nine hidden eggs and a
 * finished-test flag. Initialize builds the default levels and eggs, overlays whatever ReadData
 * finds in PlayerPrefs, and then marks the first egg triggered. SaveData writes the same fields
 * back as one JSON string under a single key. Lookups and score helpers read the level list in
 * place, while ActivationEgg and GetAllEggs change egg state. Eggs unlock in order: an egg becomes
 * triggered once the one before it is active, and Retake clears all prefs and repeats Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class GameManager
    {
        public static GameManager Instance { get; private set; }

        /// <summary>
        /// Returns the existing instance when there is one, so a second call yields the same object
        /// with its state intact. A new instance still needs Initialize before its lists can be
        /// used.
        /// </summary>
        public static GameManager CreateGameManager()
        {
            if (Instance == null)
            {
                Instance = new GameManager();
                return Instance;
            }
            else
            {
                // 已经被创建就不再创建
                return Instance;
            }
        }

        /// <summary>
        /// Clears only the static reference, so the next CreateGameManager starts with empty,
        /// uninitialized lists.
        /// </summary>
        public static void DesGameManager()
        {
            if (Instance != null)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// List position is the level order: position i holds the level with levelIndex i, and
        /// ReadData matches saved entries back by that position.
        /// </summary>
        List<Level> allLevels;
        /// <summary>
        /// Written to and read from the save; GameGlobalForm shows its Return button only while
        /// this is true.
        /// </summary>
        public bool isFinishTest = false;

        /// <summary>
        /// Position i holds the egg with id i + 1; GetEgg and ActivationEgg take the position, not
        /// the id.
        /// </summary>
        List<Egg> eggs;

        /// <summary>
        /// True only when every level is completed and its score_x is at least its score_y, and the
        /// first failing level ends the loop. With the defaults of 3 and 3 a completed level
        /// passes, but score_x 2 against score_y 3 fails. An empty list yields true.
        /// </summary>
        public bool IsAllRight
        {
            get
            {
                bool allRight = true;
                for (int i = 0; i < allLevels.Count; i++)
                {
                    if (!allLevels[i].isCompleted)
                    {
                        allRight = false;
                        break;
                    }
                    if(allLevels[i].score_x<allLevels[i].score_y)
                    {
                        allRight = false;
                        break;
                    }
                }
                return allRight;
            }
        }

        public void Initialize()
        {
            // Both lists must exist before ReadData runs, because it copies saved values onto them
            // by position.
            InitializeEggs();
            InitializeAllLevelDatas();
            ReadData();
            // Set after ReadData, so the first egg is triggered even if the save says otherwise.
            // Every later egg waits for GetAllEggs to unlock it.
            eggs[0].isTrigger = true;
        }

        private void InitializeEggs()
        {
            // Every egg starts neither triggered nor active, and ReadData later applies the saved
            // flags over these values.
            eggs = new List<Egg>()
            {
                new Egg()
                {
                    id = 1,
                    isTrigger = false,
                    isActive = false,
                    title = "《不能说的秘密》",
                    prompt = "提示：去第一关找到与“美”相关线索",
                    content = "最美的不是下雨天，而是与你躲过雨的屋檐\n" +
                    "\t\t————《不能说的秘密》\n"+"（多想时间永远静止在那一天）",
                },
                new Egg()
                {
                    id = 2,
                    isTrigger = false,
                    isActive = false,
                    title = "最远的距离是什么？",
                    prompt = "提示：第二关中距离你最远的是？",
                    content = "你给她唱《不能说的秘密》，她却问你是她美还是屋檐美\n"+
                    "（可能她只是觉得你唱的不好听，才打断你）",
                },
                new Egg()
                {
                    id = 3,
                    isTrigger = false,
                    isActive = false,
                    title = "最感动的台词",
                    prompt = "提示：第三关中，变化次数最多的是哪个格子？",
                    content = "为什么？露丝，为什么你要这么傻\n"+
                    "\t\t————《泰坦尼克》\n"+
                    "（恋爱中的人都这么傻）",
                },
                new Egg()
                {
                    id = 4,
                    isTrigger = false,
                    isActive = false,
                    title = "当你受苦时，你最希望什么？",
                    prompt = "提示：去第四关找到和“痛苦”相关的线索",
                    content = "最希望有个人能告诉你，这一切都是值得的\n"+
                    "（偷偷告诉你：苦多了就不觉得苦了）",
                },
                new Egg()
                {
                    id = 5,
                    isTrigger = false,
                    isActive = false,
                    title = "《哈利波特与魔法石》",
                    prompt = "提示：再次抓住彩虹，像哈利抓金色飞贼那样",
                    content = "Please, please, Anything but Slytherin\n"+
                    "\t\t————《哈利波特与魔法石》\n"+
                    "（长大后才知道，有些品质更珍贵）",
                },
                new Egg()
                {
                    id = 6,
                    isTrigger = false,
                    isActive = false,
                    title = "如何才能活得快乐？",
                    prompt = "提示：在第六关找出和“快乐”有关的线索",
                    content = "我不知道怎么能活得快乐，我只知道怎么能活得快点\n"+
                    "（抱有希望，就比较容易能快乐起来）",
                },
                new Egg()
                {
                    id = 7,
                    isTrigger = false,
                    isActive = false,
                    title = "人和猪的区别是什么？",
                    prompt = "提示：去第七关找到不同的答案",
                    content = "你理解不了它，它理解不了你\n"+
                    "（人：我为什么要理解它？\n"+
                    "猪：我为什么要理解它？\n"+
                    "同：我又不研究它）",
                },
                new Egg()
                {
                    id = 8,
                    isTrigger = false,
                    isActive = false,
                    title = "什么样的人最可爱？",
                    prompt = "提示：去第八关找到和“可爱”相关的线索",
                    content = "彩蛋2的那个人就挺可爱\n"+"（喜欢找彩蛋的人最可爱）",
                },
                new Egg()
                {
                    id = 9,
                    isTrigger = false,
                    isActive = false,
                    title = "美好",
                    prompt = "提示：去找到“爱情”",
                    content = "斯人若彩虹，遇上方知有\n"+
                    "\t\t————《砰然心动》\n"+
                    "（有多少人弄丢了他的彩虹？）",
                },
            };
        }

        /// <summary>
        /// Returns null for any index outside 0 to Count-1, for example -1 or 9.
        /// </summary>
        public Egg GetEgg(int index)
        {
            if (index >= 0 && index < eggs.Count)
            {
                return eggs[index];
            }
            return null;
        }

        /// <summary>
        /// Succeeds only for an egg that is triggered and not yet active. It marks that egg active,
        /// shows content in a message box whose callback switches to the main interface and turns
        /// GameMainForm's page, and returns true. An unknown index, an untriggered egg or an
        /// already active egg returns false and shows no box. Both paths save, so the stored egg
        /// flags match memory.
        /// </summary>
        public bool ActivationEgg(int index, string content)
        {
            Egg curEgg = GetEgg(index);
            if (curEgg != null)
            {
                if (curEgg.isTrigger)
                {
                    if (!curEgg.isActive)
                    {
                        // Setting isActive is what later lets GetAllEggs trigger the next egg.
                        curEgg.isActive = true;

                        MessageBox.Create(content, () =>
                        {
                            Procedure.CurrentProcedure.ChangeState<Procedure_GameMainInterface>();
                            // The form is opened again here to reach its instance, and ChangePage
                            // is skipped if that instance is not a GameMainForm.
                            HotFix_UI hotFix_UI = Framework.UI.OpenUIFormInDefaultGroup<HotFix_UI>("GameMainForm", AcquireObjectType.Normal);
                            GameMainForm gameMainForm = hotFix_UI.TargetInstance as GameMainForm;
                            if (gameMainForm != null)
                            {
                                gameMainForm.ChangePage();
                            }
                        });

                        Instance.SaveData();
                        return true;
                    }
                }
            }

            Instance.SaveData();
            return false;
        }

        private void InitializeAllLevelDatas()
        {
            // rightAnswerNumber is a zero-based index into answers. For example, level 2's value 2
            // picks the third answer, 象, which is also that level's prompt.
            allLevels = new List<Level>() //List<Level>的index对应curlevelNumber
            {
                #region
                // 1.小伙爱美丽
                new Level()
                {
                   // Every level starts with score_x and score_y both at 3. IsAllRight therefore
                   // passes for each completed level until these values change, and GetScore adds
                   // 3 per completed level, 27 for all nine.
                   levelName = "1.小伙爱美丽", 
                   levelIndex = 0,
                   score_x = 3,//能得分为x,不能得分
                   score_y = 3,// 不能得分为y
                   procedureType = typeof(Procedure_Level1),
                   description = "空间想象力",
                   subjectContent = "小伙在理发店，前后各有一面镜子，现在小伙想看看自己的左后脑，请问，小明的头应该向哪边转？",
                   prompt = "左转",
                   answers = new List<Answer>()
                   {
                       new Answer()
                       {
                           // rightAnswerNumber 0 below selects this first entry, 左边, which matches
                           // the prompt 左转.
                           content = "左边",
                           conclusion = "对，不要理会面前的镜子，想看哪边，头就向哪边转"
                       },
                       new Answer()
                       {
                           content = "上边",
                           conclusion = "很有想法，只有少数人才知道是向上看"
                       },
                       new Answer()
                       {
                           content = "右边",
                           conclusion = "负负得正，被你发现了"
                       },
                       new Answer()
                       {
                           content = "不知道",
                           conclusion = "你很诚实"
                       },
                   },
                   rightAnswerNumber = 0,
                },
                // 2.猫鼠象
                new Level()
                {
                   levelName = "2.猫鼠象",
                   levelIndex = 1,
                   score_x = 3,
                   score_y = 3,
                   procedureType = typeof(Procedure_Level2),
                   description = "逻辑分析",
                   subjectContent = "1.猫→鼠   鼠→象   象→猫\n"+
                   "2.每个人只能看到别人的卡牌\n"+
                   "3.猫鼠象最少有一个\n\n"+
                   "开始后，猫选择吃鼠，象选择不动，请问你是什么卡牌？",
                   prompt = "象",
                   answers = new List<Answer>()
                   {
                       new Answer()
                       {
                           content = "猫",
                           conclusion = "遇到这种队友，这局你赢定拉！"
                       },
                       new Answer()
                       {
                           content = "鼠",
                           conclusion = "你运气真好，猫吃了你同伴却没吃你"
                       },
                       new Answer()
                       {
                           content = "象",
                           conclusion = "对，猫吃鼠，说明猫确定自己是猫，所以你不可能是猫，鼠被吃了，不能行动，象不动，因为它不确定自己是什么，所以你是象"
                       },
                       new Answer()
                       {
                           content = "不知道",
                           conclusion = "我觉得你可能不太适合这个游戏"
                       },
                   },
                   rightAnswerNumber = 2,
                },
                // 3.小魔方
                new Level()
                {
                   levelName = "3.小魔方",
                   levelIndex = 2,
                   levelType = LevelType.Operation,
                   score_x = 3,
                   score_y = 3,
                   procedureType = typeof(Procedure_Level3),
                   description = "计算、观察、想象",
                   subjectContent = "点击数盘，直到所有数字为相同的数字为止",
                   strategy = new Strategy(new List<StrategyContent>()
                    {
                        new StrategyContent()
                        {
                            // Levels set to LevelType.Operation carry a Strategy of text steps
                            // instead of answers and a rightAnswerNumber. ReadData restores saved
                            // strategy state only for levels built with one.
                            content = "1.先把中间十字型的四个格子变成一样的数字（操作方法看图，点击可以放大查看）",
                        },
                        new StrategyContent()
                        {
                            content = "2.再把四个角的格子变成一样的数字（操作方法看图）",
                        },
                        new StrategyContent()
                        {
                            content ="3.最后把中间十字型格子和正中间格子变成一样数字（操作方法看图）",
                        }
                    }
                   ),
                },
                // 4.经典小明
                 new Level()
                {
                    levelName = "4.经典小明",
                    levelIndex = 3,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level4),
                   description = "脑筋急转弯",
                   subjectContent = "小明的爸爸有三个儿子，大儿子叫大毛，二儿子叫二毛，请问三女儿叫什么？",
                   prompt = "不知道",
                   answers = new List<Answer>()
                   {
                       new Answer()
                       {
                           // rightAnswerNumber 3 below selects this list's fourth entry, 不知道, the
                           // same text as the prompt.
                           content = "小明",
                           conclusion = "都学会抢答了！"
                       },
                       new Answer()
                       {
                           content = "三毛",
                           conclusion = "一个女生最痛苦的事，莫过于名字叫“三毛”"
                       },
                       new Answer()
                       {
                           content = "周可可",
                           conclusion = "周可可是谁？谁叫周可可？你叫周可可？"
                       },
                       new Answer()
                       {
                           content = "不知道",
                           conclusion = "对，有时候“不知道”也可以是答案！（丹斯霸特，考试的时候可别回答“不知道”哦）"
                       },
                   },
                   rightAnswerNumber = 3,
                },
                //5.抓住彩虹
                new Level()
                {
                    levelName = "5.抓住彩虹",
                    levelIndex = 4,
                    levelType = LevelType.Operation,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level5),
                   description = "眼力",
                   subjectContent = "随便点一个按钮，待打乱之后，再找到它",
                   strategy = new Strategy(new List<StrategyContent>()
                    {
                        new StrategyContent()
                        {
                            content = "方法1.不要盯着彩虹看，那样容易丢失目标，用余光看，只要出现动作，那肯定是互换位置了，如此你会发现，彩虹怎么都逃不掉。（这是秘方，是哈利传孙俪，孙俪传马丽，马丽传史丹利，史丹利传给我的，怎么，史丹利没告诉你吗？）\n\n"+
                            "方法2.用手机拍下来，慢慢看，毕竟又没有时间限制",
                        }
                    }
                   ),
                },
                //6.按下所有键
                new Level()
                {
                    levelName = "6.按下所有键",
                    levelIndex = 5,
                    levelType = LevelType.Operation,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level6),
                    description = "记忆力，计算，反应",
                    subjectContent = "1、9个按钮代表隐藏数字1-9\n" +
                    "2、规则：每次按下一个数字，如果没有已经按下的数比他小，则视为按下成功，反之，视为按下失败，并弹起所有比它大的数字\n"+
                    "3、目标：20s内，把所有按钮按下，计时从你按下数字1正式开始\n"+
                    "我会帮你把最小数显示出来",
                   strategy = new Strategy(new List<StrategyContent>()
                    {
                        new StrategyContent()
                        {
                            content = "首先彻底搞清规则：数字只能被主动按下，不能主动弹起，只有当后面按下的数字比之前按下的数字小的时候，数字才会被弹起\n" +
                            "搞清楚规则后，让我们用一点方法通过吧。\n\n"+
                            "每一轮找出一个最小的数：\n"+
                            "1.把所有数字分成两组，A组是已被按下，且不会反弹的数字，而B组是待比对的数字。\n"+
                            "2.我们要做的就是不断的从B组里找到该组的最小数min，把他从B组排除，放到A组，如此往复，B组会越来越少，A组越来越多，最终所有的数字都会被按下。\n"+
                            "3.游戏开始后，我们确定的是A组里有一个1，然后我们进行第一次循环，我们一个一个按下B组的所有数字，首先我们先把第一个数计为min数，接着按，如果接下来有数字把min数弹起，则该数为min数，并继续，直到把B组所有数字比对完成，我们就找到了这次的min数，确保它被按下后，我们进行第二次循环。越往后循环，我们每次需要比对的数就越少，难度也越来越小（甚至最后你可以用记住每个数字大小关系去按，那样会更快）\n" +
                            "注意：每次弹起会把你当前按下的那个数字一起弹起。所以在比对的时候，记得把min数多按一次。\n\n"+
                            "看懂了吗？\n" +
                            "没有\n" +
                            "明白了吗？\n" +
                            "不明白\n" +
                            "很好，你只要记住把这九个按钮按烂就对了",
                        }
                    }
                   ),
                },
                //7.魔方
                new Level()
                {
                    levelName = "7.魔方",
                    levelIndex = 6,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level7),
                    description = "空间想象",
                    subjectContent = "如图，蓝面为正方向，将魔方右面左转180，上面顺时针90，下面顺时针180，请问，左面第7个是什么数字",
                    prompt = "3",
                    answers = new List<Answer>()
                    {
                        new Answer()
                        {
                            // rightAnswerNumber 0 below selects this entry, whose text 3 equals
                            // the prompt.
                            content = "3",
                            conclusion = "对了，空间想象力很厉害哦！",
                        },
                        new Answer()
                        {
                            content = "6",
                            conclusion = "什么？6甚至都不是对角数",
                        },
                        new Answer()
                        {
                            content = "9",
                            conclusion = "蒙b选c，不会错的！",
                        },
                        new Answer()
                        {
                            content = "1",
                            conclusion = "光看答案都知道要选d",
                        },
                    },
                    rightAnswerNumber = 0,
                },
                //8.移球
                new Level()
                {
                    levelName = "8.移球",
                    levelIndex = 7,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level8),
                    description = "图形想象",
                    subjectContent = "如图，请问，从图1到图2，最少需要移动几个球？",
                    prompt = "3个球",
                    answers = new List<Answer>()
                    {
                        new Answer()
                        {
                            // rightAnswerNumber 1 below selects the second entry, 3个, which agrees
                            // with the prompt 3个球.
                            content = "2个",
                            conclusion = "既然问的是“最少”，那答案就是最少的那个，思维缜密，逻辑清晰",
                        },
                        new Answer()
                        {
                            content = "3个",
                            conclusion = "对，只需要移动3个",
                        },
                        new Answer()
                        {
                            content = "4个",
                            conclusion = "真巧！我家的猫选的也是4个，我家猫叫“可爱”\n" +
                            "（喂，不是这么刻意吧，阿Sir）",
                        },
                        new Answer()
                        {
                            content = "不知道",
                            conclusion = "哦？不知道？随便猜一个也行啊",
                        },
                    },
                    rightAnswerNumber = 1,
                },
                //9.平铺
                new Level()
                {
                    levelName = "9.平铺",
                    levelIndex = 8,
                    levelType = LevelType.Operation,
                    score_x = 3,
                    score_y = 3,
                    procedureType = typeof(Procedure_Level9),
                    description = "计算、想象、分析规则",
                    subjectContent = "拖拽数字，把数字平铺满数盘\n"+
                    "提示：游戏只有平铺和堆叠数字两种操作，均是通过拖拽完成",
                    strategy = new Strategy(new List<StrategyContent>()
                    {
                        new StrategyContent()
                        {
                            content = "什么都没有",
                        }
                    }),
                },
                #endregion
            };
        }

        /// <summary>
        /// Adds score_x for completed levels only, so an incomplete level adds nothing whatever its
        /// score. With the defaults, three completed levels give 9.
        /// </summary>
        public int GetScore()
        {
            int score = 0;
            for (int i = 0; i < allLevels.Count; i++)
            {
                if(allLevels[i].isCompleted)
                score += allLevels[i].score_x;
            }
            return score;
        }

        public bool SaveData()
        {
            // A fresh GameData is built on each call, so every save replaces the whole previous
            // record.
            GameData gameData = new GameData();
            #region 写入levels数据
            // Only per-level progress goes into the save, because names, questions and answers are
            // rebuilt by InitializeAllLevelDatas on every start.
            gameData.levels = new List<LevelData>();
            for (int i = 0; i < allLevels.Count; i++)
            {
                Level level = allLevels[i];
                LevelData ld = new LevelData()
                {
                    isCompleted = level.isCompleted,
                    isWritten = level.isWritten,
                    isCheated = level.isCheated,
                    isPrompted = level.isPrompted,
                    score_x = level.score_x,
                    score_y = level.score_y,
                    strategy = level.strategy,
                    selectedAnswerNumber = level.selectedAnswerNumber,
                    useTimer = level.useTimer,
                    stepNumber = level.stepNumber,
                };
                gameData.levels.Add(ld);
            }
            #endregion

            #region 写入egg数据
            // Only the two flags of each egg are stored, since titles and texts come from
            // InitializeEggs.
            gameData.eggs = new List<EggData>();
            for (int i = 0; i < eggs.Count; i++)
            {
                Egg egg = eggs[i];
                EggData ed = new EggData()
                {
                    isActive = egg.isActive,
                    isTrigger = egg.isTrigger,
                };
                gameData.eggs.Add(ed);
            }
            #endregion

            gameData.isFinishTest = isFinishTest;
            string writeJson = LitJson.JsonMapper.ToJson(gameData);
            // Everything is kept under the single key gamedata, which ReadData reads and Retake
            // removes with DeleteAll.
            PlayerPrefs.SetString("gamedata", writeJson);
            PlayerPrefs.Save();

            // The result is always true.
            return true;
        }

        public bool ReadData()
        {
            // False means nothing was loaded and the defaults stand; a missing key and an empty
            // string both take this path.
            if (!PlayerPrefs.HasKey("gamedata")) return false;
            string readJson = PlayerPrefs.GetString("gamedata");
            if(readJson.IsNullOrEmpty())
            {
                return false;
            }
            // A save that is not JSON throws while parsing, before anything is copied, so the game
            // keeps its defaults; the catch deletes all prefs, as for any failure below.
            try
            {
                GameData gameData = JsonMapper.ToObject<GameData>(readJson);
                isFinishTest = gameData.isFinishTest;
                #region 读取levels数据
                if (gameData.levels != null)
                    for (int i = 0; i < gameData.levels.Count; i++)
                {
                    LevelData levelData = gameData.levels[i];
                    // Saved entry i is copied onto allLevels[i], so the order built in
                    // InitializeAllLevelDatas has to stay the same between a save and a load.
                    Level level = allLevels[i];
                    level.isCompleted = levelData.isCompleted;
                    level.isWritten = levelData.isWritten;
                    level.isCheated = levelData.isCheated;
                    level.isPrompted = levelData.isPrompted;
                    level.score_x = levelData.score_x;
                    level.score_y = levelData.score_y;
                    // Only levels built with a Strategy take in saved strategy state; for the
                    // other levels the saved value is not used.
                    if(level.strategy!=null)
                        level.strategy.CopyData(levelData.strategy);
                    level.selectedAnswerNumber = levelData.selectedAnswerNumber;
                    level.useTimer = levelData.useTimer;
                    level.stepNumber = levelData.stepNumber;
                }
                #endregion
                #region 读取egg数据
                if (gameData.eggs != null)
                    for (int i = 0; i < gameData.eggs.Count; i++)
                {
                    EggData eggData = gameData.eggs[i];
                    // Eggs are matched by position too, so saved entry i lands on the egg with id
                    // i + 1.
                    Egg egg = eggs[i];
                    egg.isActive = eggData.isActive;
                    egg.isTrigger = eggData.isTrigger;
                }
                #endregion
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                PlayerPrefs.DeleteAll();
            }
            // Returns true whenever a save string existed, including the case where the catch ran
            // and cleared all prefs.
            return true;
        }

        // 重开
        public void Retake()
        {
            isFinishTest = false;
            // DeleteAll removes every PlayerPrefs key, not only gamedata. Initialize then rebuilds
            // both lists, finds no save, and starts from the defaults with only the first egg
            // triggered.
            PlayerPrefs.DeleteAll();
            Initialize();  
        }

        /// <summary>
        /// Linear search that returns the first level with exactly this name, or null.
        /// </summary>
        public Level GetLevel(string levelName)
        {
            for (int i = 0; i < allLevels.Count; i++)
            {
                if (allLevels[i].levelName == levelName)
                    return allLevels[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the first level whose procedureType equals the given type, or null when none
        /// matches.
        /// </summary>
        public Level GetLevel(Type procedureType)
        {
            for (int i = 0; i < allLevels.Count; i++)
            {
                if (allLevels[i].procedureType == procedureType)
                    return allLevels[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the list position, or -1 when no level has this name. For example, "2.猫鼠象" gives
        /// 1, the same as its levelIndex.
        /// </summary>
        public int GetLevelNumber(string levelName)
        {
            for (int i = 0; i < allLevels.Count; i++)
            {
                if (allLevels[i].levelName == levelName)
                    return i;
            }
            return -1;
        }

        public int GetLevelCount()
        {
            return allLevels.Count;
        }

        /// <summary>
        /// Returns a new list, so callers can add or remove entries without changing the manager's
        /// own list. The entries are the Level values stored here.
        /// </summary>
        public List<Level> GetAllLevels()
        {
            List<Level> levels = new List<Level>();
            for (int i = 0; i < allLevels.Count; i++)
            {
                Level level = allLevels[i];
                levels.Add(level);
            }
            return levels;
        }

        /// <summary>
        /// Unlocks eggs as it lists them: an untriggered egg after the first becomes triggered when
        /// the egg before it is active, and only triggered eggs are returned, in order. For
        /// example, with eggs 1 and 2 active and egg 3 untriggered, egg 3 is set triggered and
        /// returned with them, while egg 4 stays hidden until egg 3 is activated. This method does
        /// not save these changes itself.
        /// </summary>
        public List<Egg> GetAllEggs()
        {
            List<Egg> eggs = new List<Egg>();
            for (int i = 0; i < this.eggs.Count; i++)
            {
                Egg egg = this.eggs[i];

                // The first egg has no predecessor to check, so Initialize triggers it directly.
                if (!egg.isTrigger)
                    if (i > 0)
                    {
                        if (this.eggs[i - 1].isActive)
                            egg.isTrigger = true;
                    }

                if(egg.isTrigger)
                eggs.Add(egg);
            }
            return eggs;
        }
    }
}

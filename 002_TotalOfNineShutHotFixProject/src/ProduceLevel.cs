/*
 * Declares the two level kinds, choice and calculation, and the game message identifiers naming
 * screen updates and player actions such as hints, walkthroughs, skipping, answering and cheating.
 */
namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// Members take default values in declaration order, so Choice is 0 and Operation is 1;
    /// reordering them changes any stored or compared numbers.
    /// </summary>
    public enum LevelType
    {
        /// <summary>选择题</summary>
        Choice,

        /// <summary>计算题</summary>
        Operation
    }

    /// <summary>游戏信息</summary>
    public enum GameMessage
    {
        /// <summary>推送数据到关卡界面，更新界面</summary>
        EnterGameMainForm,

        /// <summary>显示下一关</summary>
        EnterLevelOfName,

        /// <summary>重置关卡</summary>
        ResetLevelOfName,

        /// <summary>关卡提示</summary>
        Prompt,

        /// <summary>关卡攻略</summary>
        Strategy,

        /// <summary>关卡重开</summary>
        ReopenLevel,

        /// <summary>返回主界面</summary>
        ReturnMainForm,

        /// <summary>跳过关卡</summary>
        SkipLevel,

        /// <summary>回答问题</summary>
        AnswerTheQuestions,

        /// <summary>重答问题</summary>
        Retake,

        /// <summary>分享原话</summary>
        ShareTranscript,

        /// <summary>作弊入口</summary>
        Cheat,

        /// <summary>前言继续</summary>
        ContinueButton
    }
}

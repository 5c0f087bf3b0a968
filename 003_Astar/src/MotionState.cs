/*
 * Describes one animation entry of a behavior: its aisle, clip name, fade length, normalized time
 * and BPC. FadeLength and NormalizeTime stay fixed, while modifyFadeLength and modifyNormalizeTime
 * are adjustable copies that OnPlay sets back to the fixed values. OnEnter raises IsNewEnter when
 * ForcePlayOnEnter is set, and OnPlay lowers it once the clip has been played after entering.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
[Serializable]
public class MotionState
{
    /// <summary>
    /// 所属BehaviorState 
    /// </summary>
    public BehaviorState BehaviorState
    {
        get;
        private set;
    }

    /// <summary>
    /// 动作名称
    /// </summary>
    public string MotionName
    {
        get;
        private set;
    }
    /// <summary>
    /// 动作通道
    /// </summary>
    public string MotionAisle
    {
        get;
        private set;
    }
    /// <summary>
    /// 动画名称
    /// </summary>
    public string AnimationName
    {
        get;
        private set;
    }
    /// <summary>
    /// 过渡时间
    /// </summary>
    public float FadeLength
    {
        get;
        private set;
    }
    public float NormalizeTime
    {
        get;
        private set;
    }

    public int BPC
    {
        get;
        private set;

    }
    /// <summary>
    /// 每次进入这个状态必须被播放一次
    /// </summary>
    public bool ForcePlayOnEnter
    {
        get;
        set;
    } = true;

    public MotionState(BehaviorState behaviorState, string motionName, string motionAisle, string animationName, float fadeLength, float normalizeTime, int BPC)
    {
        this.BehaviorState = behaviorState;
        this.MotionName = motionName;
        this.MotionAisle = motionAisle;
        this.AnimationName = animationName;
        this.FadeLength = fadeLength;
        this.NormalizeTime = normalizeTime;
        this.BPC = BPC;
        this.modifyFadeLength = fadeLength;
        this.modifyNormalizeTime = normalizeTime;
    }
    /// <summary>
    /// Builds a standalone motion on aisle main with no owning behavior; its fade, normalized time,
    /// BPC and modify values stay 0.
    /// </summary>
    public MotionState(string animationName)
    {
        this.AnimationName = animationName;
        this.MotionName = "tmp" + animationName;
        this.MotionAisle = "main";
    }
    public float modifyFadeLength;
    public float modifyNormalizeTime;
    public bool IsNewEnter
    {
        get;
        private set;
    }
    public void OnEnter()
    {
        // With ForcePlayOnEnter false, entering leaves IsNewEnter false.
        IsNewEnter = ForcePlayOnEnter;
    }
    public void OnPlay()
    {
        this.IsNewEnter = false;
        modifyFadeLength = FadeLength;
        modifyNormalizeTime = NormalizeTime;
    }

}

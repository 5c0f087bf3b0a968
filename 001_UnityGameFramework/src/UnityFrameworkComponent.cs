/*
 * Every component registers itself with Framework as it wakes. The first one to wake also starts a
 * coroutine that calls FrameworkEntry.Update each frame with scaled and unscaled frame time, and
 * it hooks FrameworkEntry.Shutdown to application quit.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 框架组件基类。
/// </summary>
public abstract class UnityFrameworkComponent : MonoBehaviour
{
    private static UnityFrameworkComponent s_EntryDriver;

    /// <summary>
    /// 登记到Framework；第一个唤醒的组件每帧轮询框架模块，退出时关闭模块。
    /// </summary>
    protected virtual void Awake()
    {
        Framework.Register(this);
        if (!s_EntryDriver)
        {
            s_EntryDriver = this;
            StartCoroutine(UpdateFrameworkEntry());
            Application.quitting += FrameworkEntry.Shutdown;
        }
    }

    private IEnumerator UpdateFrameworkEntry()
    {
        while (true)
        {
            // The coroutine yields first, so the first update runs on the frame after Awake.
            yield return null;
            try
            {
                FrameworkEntry.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

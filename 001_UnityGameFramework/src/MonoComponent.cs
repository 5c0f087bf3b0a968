/*
 * Gives plain classes a place to run coroutines and drives the Smp scheduler: each Update calls
 * SmpManager.RunSmp, so every managed Smp advances once per frame. The helpers wrap Unity
 * coroutines for timed, repeated, conditional and frame-delayed callbacks. Each helper returns its
 * Coroutine, so callers can stop it with KillCoroutine or the KillFromFrameMono extension. The
 * timed helpers take an optional condition that is checked between waits; once it returns false,
 * the coroutine ends without running the remaining callbacks. Disabling the component also
 * deactivates its GameObject and stops all its coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public static class MonoComponentExtension
{
    /// <summary>
    /// 停止协程
    /// </summary>
    public static void KillFromFrameMono(this Coroutine coroutine)
    {
        try
        {
            // The parameter is a copy, so only that copy is set to null and the caller's variable
            // keeps its Coroutine. Errors are logged, not thrown, and the stop is skipped when
            // Framework.Mono tests as null.
            if (!Framework.Mono.IsNull()) Framework.Mono.KillCoroutine(ref coroutine);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
}

/// <summary>
/// 适配协程
/// </summary>
[DisallowMultipleComponent]
public sealed class MonoComponent : UnityFrameworkComponent
{
    /// <summary>
    /// 检测画框点
    /// </summary>
    public List<DrawBoxInfo> drawPoints;

    #region SmpManager

    private void Update()
    {
        // Instance creates the manager on first use, so this null check never skips RunSmp.
        SmpManager.Instance?.RunSmp();
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);
        StopAllCoroutines();
    }

    #endregion

    /// <summary>
    /// 开始协程
    /// </summary>
    public Coroutine StartCor(IEnumerator ie)
    {
        return StartCoroutine(ie);
    }

    /// <summary>
    /// 手动杀掉协程
    /// </summary>
    public void KillCoroutine(ref Coroutine coroutine)
    {
        if (coroutine != null) StopCoroutine(coroutine);
        // Clears the caller's reference so it can be tested for null afterwards; a null coroutine
        // is ignored.
        coroutine = null;
    }

    /// <summary>
    /// 手动杀掉协程(不重置对象)
    /// </summary>
    public void KillCoroutine(Coroutine coroutine)
    {
        if (coroutine != null) StopCoroutine(coroutine);
    }

    /// <summary>
    /// 等待时间到执行
    /// </summary>
    public Coroutine WaitTodo(float timer, Action todo, bool useUpdateTime = true, Func<bool> condition = null)
    {
        return StartCoroutine(IE_WaitToDo(timer, todo, useUpdateTime, condition));
    }

    private IEnumerator IE_WaitToDo(float timer, Action todo, bool useUpdateTime = true, Func<bool> condition = null)
    {
        if (condition != null)
        {
            while (timer > 0)
            {
                if (useUpdateTime)
                    timer -= Time.unscaledDeltaTime;
                else
                    timer -= Time.deltaTime;
                if (condition?.Invoke() == false)
                {
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }
            if (condition?.Invoke() == false)
            {
                yield break;
            }
            todo();
        }
        else
        {
            yield return new WaitForSeconds(timer);
            todo();
        }
    }

    public Coroutine WaitEveryTodo(float timer, float intervalTimer, Action everyTimeTodo, Action lastTodo = null,
        bool useUpdateTime = true, Func<bool> condition = null)
    {
        return StartCoroutine(
            IE_WaitToDo_EveryDo(timer, intervalTimer, everyTimeTodo, lastTodo, useUpdateTime, condition));
    }

    private IEnumerator IE_WaitToDo_EveryDo(float timer, float intervalTimer, Action everyTimeTodo, Action lastTodo,
        bool useUpdateTime, Func<bool> condition = null)
    {
        // Example with timer 2.5 and interval 1: everyTimeTodo runs at 0, 1 and 2; the final wait
        // takes the 0.5 left, so lastTodo runs at 2.5.
        everyTimeTodo?.Invoke(); //进来先执行下初始化
        // When timer is less than one interval, only the initial everyTimeTodo runs, followed by a
        // plain wait and then lastTodo.
        if (timer >= intervalTimer)
        {
            while (timer > 0 && timer >= intervalTimer)
            {
                // A zero or negative interval switches to per-frame ticks, and everyTimeTodo then
                // runs once each frame until timer is used up.
                if (intervalTimer > 0)
                {
                    yield return new WaitForSeconds(intervalTimer);
                    timer -= intervalTimer;
                }
                else
                {
                    if (useUpdateTime)
                        timer -= Time.unscaledDeltaTime;
                    else
                        timer -= Time.deltaTime;
                    yield return null;
                }

                if (condition?.Invoke() == false)
                {
                    yield break;
                }

                everyTimeTodo?.Invoke();
            }

            // On the interval path, timer is now the remainder below one interval. On the
            // per-frame path it may be slightly negative, and Abs turns that overshoot into a
            // short wait.
            yield return new WaitForSeconds(Mathf.Abs(timer));
            if (condition?.Invoke() == false)
            {
                yield break;
            }

            lastTodo?.Invoke();
        }
        else
        {
            yield return new WaitForSeconds(timer);
            if (condition?.Invoke() == false)
            {
                yield break;
            }

            lastTodo?.Invoke();
        }
    }

    /// <summary>
    /// 条件等待协程
    /// </summary>
    public Coroutine Condition(Func<bool> condition)
    {
        return StartCoroutine(IE_Condition(condition));
    }

    private IEnumerator IE_Condition(Func<bool> condition)
    {
        // A null condition gives null, which is not false, so the coroutine ends at once;
        // otherwise it yields one frame for each false result.
        while (condition?.Invoke() == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 间隔时间执行操作
    /// </summary>
    /// <param name="count">执行次数</param>
    /// <param name="intervalTimer">间隔时间</param>
    /// <param name="everyTimeTodo">每次间隔执行的操作</param>
    /// <param name="onComplete">完成后操作</param>
    public Coroutine IntervalTodo(int count, float intervalTimer, Action<int> everyTimeTodo, Action onComplete = null,
        Func<bool> condition = null)
    {
        return StartCoroutine(IE_IntervalTodo(count, intervalTimer, everyTimeTodo, onComplete, condition));
    }

    private IEnumerator IE_IntervalTodo(int count, float intervalTimer, Action<int> everyTimeTodo, Action onComplete,
        Func<bool> condition)
    {
        int doCount = 0;
        // Example: count 3 and interval 0.5 run everyTimeTodo with 0, 1 and 2 at 0, 0.5 and 1.0
        // seconds, then onComplete after the last wait, at 1.5. A negative interval waits one
        // frame instead.
        while (doCount < count)
        {
            if (condition?.Invoke() == false)
            {
                yield break;
            }

            everyTimeTodo?.Invoke(doCount);
            doCount++;
            if (intervalTimer >= 0) yield return new WaitForSeconds(intervalTimer);
            else yield return null;
        }

        if (condition?.Invoke() == false)
        {
            yield break;
        }
        else
        {
            onComplete?.Invoke();
        }
    }

    /// <summary>
    /// 延迟调用
    /// </summary>
    public Coroutine Delay(int frameCount, Action todo, Func<bool> condition = null)
    {
        return StartCoroutine(IE_Delay(frameCount, todo, condition));
    }

    /// <summary>
    /// 延迟调用
    /// </summary>
    private IEnumerator IE_Delay(int frameCount, Action todo, Func<bool> condition)
    {
        for (int i = 0; i <= frameCount; i++)
        {
            if (condition?.Invoke() == false)
            {
                yield break;
            }

            yield return null;
        }

        if (condition?.Invoke() == false)
        {
            yield break;
        }
        else
        {
            todo?.Invoke();
        }
    }

    private void OnDrawGizmos()
    {
        if (drawPoints != null)
        {
            for (int i = 0; i < drawPoints.Count; i++)
            {
                Gizmos.color = Color.red;
                // Draws each DrawBoxInfo as a red cube in the Scene view.
                Gizmos.DrawCube(drawPoints[i].position, drawPoints[i].size);
            }
        }
    }

    public struct DrawBoxInfo
    {
        public Vector3 position;
        public Vector3 size;
    }
}

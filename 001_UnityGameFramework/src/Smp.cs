/*
 * Hand-driven coroutine that SmpManager steps once per RunSmp call. Each step first checks that
 * any parent is still valid, then lets the current yielded value decide whether to advance. An
 * IWait must report done, a yielded IEnumerator runs as a queued child Smp, and a yielded Smp is
 * waited on until it is invalid. Yielding this Smp or an ancestor throws.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class Smp
{
    /// <summary>
    /// Valid only while the manager holds it and Stop has not dropped the enumerator.
    /// </summary>
    public bool IsValid => inManage && !m_Tor.IsNull();

    private bool hasParentSmp = false; //是否有父协程
    private Smp m_ParSmp;
    private IEnumerator m_Tor;
    private Smp m_SubSmp;
    private Smp m_SubSmpExisted; //嵌套已启动的协程
    internal bool inManage = false;

    internal Smp(IEnumerator tor)
    {
        m_Tor = tor;
        hasParentSmp = false;
        m_ParSmp = null;
        m_SubSmp = null;
        m_SubSmpExisted = null;
    }

    /// <summary>
    /// 运行
    /// </summary>
    /// <returns>未完成返回true</returns>
    internal bool MoveNext()
    {
        // A child started from a yielded IEnumerator stops itself once its parent is gone or
        // invalid.
        if (hasParentSmp)
        {
            if (m_ParSmp.IsNull() || !m_ParSmp.IsValid)
            {
                Stop();
                return false;
            }
        }

        if (m_Tor.IsNull())
        {
            Stop();
            return false;
        }

        bool ret = true;

        #region WaitCommand

        if (ret)
        {
            if (m_Tor.Current is IWait waitCmd)
            {
                // When Tick returns false the wait is still running, so ret skips the checks below
                // and MoveNext returns true without advancing; a WaitFrame(2) yielded now resumes
                // on the second later step.
                ret = waitCmd.Tick();
            }
        }

        #endregion

        #region Tor

        if (ret)
        {
            if (m_Tor.Current is IEnumerator ie)
            {
                if (m_SubSmp.IsNull() || m_SubSmp.m_Tor != ie)
                {
                    if (CheckNestConflict(ie))
                    {
                        Stop();
                        throw new Exception("发生协程嵌套:" + ie);
                    }

                    m_SubSmp = SmpManager.InternalStart(ie);
                    m_SubSmp.hasParentSmp = true;
                    m_SubSmp.m_ParSmp = this;
                }

                // The child counts as pending while it is valid, so the parent stays on the same
                // value until the manager drops the child.
                ret = !m_SubSmp.IsValid;
            }
            else
            {
                //状态切换
                if (m_SubSmp)
                {
                    m_SubSmp.Stop();
                    m_SubSmp = null;
                }
            }
        }

        #endregion

        #region Smp

        if (ret)
        {
            if (m_Tor.Current is Smp smp)
            {
                if (m_SubSmpExisted.IsNull() || m_SubSmpExisted != smp)
                {
                    if (CheckNestConflict(smp))
                    {
                        Stop();
                        throw new Exception("发生协程嵌套:" + smp);
                    }

                    m_SubSmpExisted = smp;
                    m_SubSmpExisted.m_ParSmp = this;
                }

                // An Smp yielded this way was started elsewhere; the parent only waits on it and
                // never stops it.
                ret = !m_SubSmpExisted.IsValid;
            }
            else
            {
                m_SubSmpExisted = null;
            }
        }

        #endregion

        //完成开始下一步
        return !ret || m_Tor.MoveNext();
    }

    /// <summary>
    /// 结束
    /// </summary>
    public void Stop()
    {
        m_Tor = null;
    }

    private bool CheckNestConflict(Smp smp)
    {
        // Walks from this Smp up through m_ParSmp; a match anywhere on that chain means the
        // candidate would wait on itself.
        for (var curSmp = this; curSmp; curSmp = curSmp.m_ParSmp) //允许父对子嵌
        {
            if (curSmp == smp) // 不允许子对父嵌
            {
                return true; //发生嵌套
            }
        }

        return false;
    }

    private bool CheckNestConflict(IEnumerator ie)
    {
        for (var curSmp = this; curSmp; curSmp = curSmp.m_ParSmp) //允许父对子嵌
        {
            if (curSmp.m_Tor == ie) // 不允许子对父嵌
            {
                return true; //发生嵌套
            }
        }

        return false;
    }

    public static implicit operator bool(Smp exists)
    {
        return exists.IsNull() == false;
    }
}

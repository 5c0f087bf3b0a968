/*
 * Lazily created singleton that owns the running Smp list and steps each Smp once per RunSmp call,
 * which MonoComponent makes every frame. Start adds to the running list at once. Children created
 * inside a step are queued and join the list at the end of that RunSmp, so they first run on the
 * next call. Stop marks an Smp invalid immediately and lists it, so the next pass removes it
 * without stepping it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自写联程管理器
/// </summary>
public class SmpManager
{
    private static SmpManager instance;

    public static SmpManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SmpManager();
            }

            return instance;
        }
    }

    LinkedList<Smp> smpll = new LinkedList<Smp>();
    private LinkedList<Smp> stopSmpll = new LinkedList<Smp>();
    private LinkedList<Smp> waitAddSmpll;

    public static Smp Start(IEnumerator ie)
    {
        if (Instance == null)
        {
            throw new Exception("smp manager instance is null");
        }

        Smp smp = new Smp(ie);
        Instance.smpll.AddLast(smp);
        smp.inManage = true;
        return smp;
    }

    internal static Smp InternalStart(IEnumerator ie)
    {
        if (Instance == null)
        {
            throw new Exception("smp manager instance is null");
        }

        if (Instance.waitAddSmpll == null)
        {
            instance.waitAddSmpll = new LinkedList<Smp>();
        }

        Smp smp = new Smp(ie);
        Instance.waitAddSmpll.AddLast(smp);
        smp.inManage = true;
        return smp;
    }

    /// <summary>
    /// 强制停止
    /// </summary>
    public void Stop(Smp smp)
    {
        if (Instance == null)
        {
            throw new Exception("smp manager instance is null");
        }

        if (smp)
        {
            Instance.stopSmpll.AddLast(smp);
            smp.inManage = false;
        }
    }

    internal void RunSmp()
    {
        for (var temp = smpll.First; temp != null;)
        {
            // next is read before the node may be removed, so a removal does not break the walk.
            var next = temp.Next;
            Smp smp = temp.Value;
            bool isValid = false;
            if (smp)
            {
                if (!stopSmpll.Contains(smp))
                {
                    try
                    {
                        // An Smp that throws is logged and, since isValid stays false, is removed
                        // like a finished one.
                        isValid = smp.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
                else
                {
                    stopSmpll.Remove(smp);
                }
            }

            // Finished and stopped entries are removed here, and inManage is cleared so that
            // waiting parents see the entry as invalid.
            if (!isValid)
            {
                smpll.Remove(temp);
                stopSmpll.Remove(temp.Value);
                temp.Value.inManage = false;
            }

            temp = next;
        }

        if (waitAddSmpll != null)
        {
            for (var temp = waitAddSmpll.First; temp != null;)
            {
                var next = temp.Next;
                smpll.AddLast(temp.Value);
                waitAddSmpll.Remove(temp);
                temp = next;
            }
        }
    }
}

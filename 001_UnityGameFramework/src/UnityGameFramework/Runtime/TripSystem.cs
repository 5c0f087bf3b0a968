/*
 * Keeps a list of Trip objects and runs each one once per frame from a coroutine that the
 * constructor starts through SmpManager. AddTrip appends trips, GetTrip finds one by hash code,
 * and they run in insertion order. Within this class, only nodes holding null are removed.
 */
namespace UnityGameFramework.Runtime
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;
    using GameFramework;

    [DisallowMultipleComponent]
    public sealed class TripSystem
    {
        private LinkedList<Trip> m_TripLinkedList;
        public TripSystem()
        {
            m_TripLinkedList = new LinkedList<Trip>();
            SmpManager.Start(UpdateEveryFrame());
        }
        /// <summary>
        /// 每帧遍历（由MonoComponent运行的SmpManager驱动）
        /// </summary>
        private System.Collections.IEnumerator UpdateEveryFrame()
        {
            while (true)
            {
                UpdateTrip();
                yield return null;
            }
        }
        /// <summary>
        /// 事件加入链表
        /// </summary>
        public Trip AddTrip(float duration, float intervalTime, Action everyTimeTodo, Action lastTodo)
        {
            // The returned trip is the handle callers keep, for example to look it up again by its
            // hash code.
            var trip = new Trip(duration, intervalTime)
            {
                everyTodo = everyTimeTodo,
                lastTodo = lastTodo,
            };
            m_TripLinkedList.AddLast(trip);
            return trip;
        }
        /// <summary>
        /// 事件加入链表
        /// </summary>
        public void AddTrip(Trip trip)
        {
            // Contains scans the whole list, so adding a trip that is already present does
            // nothing, at linear cost.
            if (!m_TripLinkedList.Contains(trip))
            {
                m_TripLinkedList.AddLast(trip);
            }
        }
        /// <summary>
        /// 获取Trip
        /// </summary>
        public Trip GetTrip(int hashcode)
        {
            for (var current = m_TripLinkedList.First; current != null; current = current.Next)
            {
                // Returns the first match in list order, or null when no trip has that hash code.
                if (current.Value != null && current.Value.GetHashCode() == hashcode)
                {
                    return current.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// 链表事件遍历
        /// </summary>
        private void UpdateTrip()
        {
            //遍历
            for (var current = m_TripLinkedList.First; current != null;)
            {
                // Next is captured before the current node is run or removed, so a removal does
                // not break the walk.
                var next = current.Next;
                if (current.Value != null)
                {
                    current.Value.Run();
                }
                else
                {
                    m_TripLinkedList.Remove(current);
                }
                current = next;
            }
        }
    }
}

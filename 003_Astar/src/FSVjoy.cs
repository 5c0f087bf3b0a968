/*
 * Drives an on-screen virtual joystick and swipe detector from the first touch, or from the left
 * mouse button when there is no touch. StartClick opens a press: it places the background knob at
 * the pointer and resets the swipe state. Each Update then reads the pointer, clamps the handle to
 * within radius of that origin, turns the offset into a flat x/z direction and checks for a swipe.
 * Releasing every input clears pressing, hides both knobs and zeroes direction.
 */
using System;
using DG.Tweening;
using static Framework;
using Unity.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Unity.Mathematics;

public class FSVjoy : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static FSVjoy Instance;
    public bool useWorldPosition;
    public Transform touchPoint;
    public Transform bgPoint;
    /// <summary>
    /// Largest distance the handle is drawn from bgPos; a pointer farther out is clamped onto this
    /// circle.
    /// </summary>
    public float radius;
    private bool pressing;
    private Vector3 bgPos;
    private Vector2 pos;
    [ReadOnlyOnHierarchy]
    public Vector3 direction;

    public float swipeValidDistance;
    /// <summary>
    /// x adds up unscaled seconds since StartClick; y is the window in which a swipe may still
    /// fire.
    /// </summary>
    public float2 swipeTimer;
    private Vector2 swipeOriginPos;
    private bool isSwipeTriggered;
    public Action<Vector3> onSwipe;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // Order matters: SetIcon and CheckSwipe both read this frame's pos, and onSwipe receives
        // the direction SetIcon has just computed.
        GetPressingInfo();
        SetIcon();

        CheckSwipe();
    }

    private void GetPressingInfo()
    {
        // Reads raw screen coordinates first; the conversion below then replaces pos with a point
        // on this object's RectTransform plane.
        GetPressingInfoInPhone();
        if (useWorldPosition)
            ConvertPosToWorldPos();
    }

    private void GetPressingInfoInEditor()
    {
        if (Input.GetMouseButton(0))
        {
            pos = Input.mousePosition;
        }
        else
        {
            pressing = false;
            pos = Vector3.zero;
        }
    }

    private void GetPressingInfoInPhone()
    {
        if (Input.touchCount > 0)
        {
            pos = Input.GetTouch(0).position;
        }
        else if (Input.GetMouseButton(0))
        {
            pos = Input.mousePosition;
        }
        else
        {
            // Release is the only place that clears pressing, and only StartClick sets it again.
            pressing = false;
            pos = Vector3.zero;
        }
    }

    private void SetIcon()
    {
        if (pressing)
        {
            bgPoint.gameObject.SetActive(true);
            SetTouchPointPos();
            // Screen x and y become world x and z, so dragging up gives forward; an offset of (30,
            // 30) yields about (0.71, 0, 0.71).
            Vector3 rawPos = ((Vector3)pos - bgPoint.position).normalized;
            Vector3 tempDir = new Vector3(rawPos.x, 0, rawPos.y);
            direction = tempDir.normalized;
        }
        else
        {
            touchPoint.gameObject.SetActive(false);
            bgPoint.gameObject.SetActive(false);
            direction = Vector3.zero;
        }
    }

    private void SetTouchPointPos()
    {
        Vector3 bgPosTemp = bgPos;
        Vector3 posTemp = pos;

        if (useWorldPosition)
            posTemp = new Vector3(pos.x, pos.y, UI.uiRoot.transform.position.z);


        Vector3 outPos = Vector3.zero;
        // Example: with bgPos at the origin, radius 100 and the pointer at (200, 0, 0), the offset
        // normalizes to (1, 0, 0) and the handle lands at (100, 0, 0).
        if (Vector3.Distance(bgPosTemp, posTemp) < radius)
        {
            outPos = posTemp;
        }
        else
        {
            Vector3 subPos = posTemp - bgPosTemp;
            subPos.Normalize();
            outPos = subPos * radius;
            outPos += bgPosTemp;
        }

        touchPoint.gameObject.SetActive(true);
        touchPoint.transform.position = outPos;
    }

    private void CheckSwipe()
    {
        if (pressing && !isSwipeTriggered)
        {
            // Unscaled time keeps the window running while Time.timeScale is zero.
            swipeTimer.x += Time.unscaledDeltaTime;
            // Once the window has passed, no swipe can fire for the rest of this press, however
            // far the pointer moves.
            if (swipeTimer.x <= swipeTimer.y)
            {
                // A swipe fires at most once per press, because isSwipeTriggered is reset only in
                // StartClick.
                if (Vector2.Distance(swipeOriginPos, pos) >= swipeValidDistance)
                {
                    isSwipeTriggered = true;
                    onSwipe?.Invoke(direction);
                }
            }
        }
    }

    public void StartClick()
    {
        // Refreshes pos before placing the knob, so the press starts at the current pointer and
        // not at last frame's.
        GetPressingInfo();
        bgPoint.gameObject.SetActive(true);
        if (useWorldPosition)
            bgPoint.transform.position = new Vector3(pos.x, pos.y, UI.uiRoot.transform.position.z);
        else
            bgPoint.transform.position = (Vector3)pos;
        // Cached origin for the clamp in SetTouchPointPos.
        bgPos = bgPoint.transform.position;
        pressing = true;
        swipeTimer.x = 0;
        swipeOriginPos = pos;
        isSwipeTriggered = false;
    }

    private void ConvertPosToWorldPos()
    {
        // If the screen point cannot be projected onto the rectangle, pos keeps its screen
        // coordinates for this frame.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), pos, UI.uiCamera, out var point))
        {
            pos = point;
        }
    }
}

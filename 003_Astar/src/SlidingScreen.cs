/*
 * Turns one touch into per-frame swipe reports. Each Update first picks the touch to follow and
 * updates the sliding state, then reports how far and in which direction it moved since the
 * previous frame through onSliding. previousPosition links the frames: it is reset when a slide
 * starts and advanced after every report, so the order check-then-slide matters.
 */
using System;
using UnityEngine;
using Utility;

public class SlidingScreen : MonoBehaviour
{
    /// <summary>
    /// pc平台调试的视角旋转速度
    /// </summary>
    public float rotaSpeed = 0.5f;
    public Transform validArea;


    /// <summary>
    /// 第一个参数是相对于上一帧滑动的距离，第二个是滑动的方向
    /// </summary>
    public Action<float, Vector2> onSliding;

    Vector2 originPosition;
    Vector2 previousPosition;


    Touch currentSliderTouch;
    bool mouseSliding;
    bool touchSliding;
    void Start()
    {
        // An empty handler is added here so onSliding is never null from Start on.
        onSliding += delegate(float arg1, Vector2 vector2) { };
    }

    void Update()
    {
        CheckSliderInfo();
        Sliding();
    }

    private void CheckSliderInfo()
    {
        CheckSliderTouch();
    }

    private void Sliding()
    {
        SlidingInPhone();
    }


    private void CheckSliderTouch()
    {
        if (Input.touchCount > 0)
        {
            if (validArea)
            {
                // The first touch, in index order, for which IsHaveTarget returns true is
                // followed; touches outside validArea are ignored.
                for (var i = 0; i < Input.touchCount; i++)
                {
                    if (Utility.UGUIAssistant.IsHaveTarget(Input.GetTouch(i).position, validArea.gameObject))
                    {
                        // Positions are reset only when a slide begins; on that frame
                        // previousPosition equals the touch, so the first report has distance 0
                        // and a zero direction.
                        if (!touchSliding)
                        {
                            originPosition = Input.GetTouch(i).position;
                            previousPosition = originPosition;
                        }

                        // Touch is a struct, so it is copied again each frame to give
                        // SlidingInPhone the current position.
                        currentSliderTouch = Input.GetTouch(i);
                        touchSliding = true;
                        return;
                    }
                }
            }
            else
            {
                if (!touchSliding)
                {
                    // Without a validArea, touch 0 is always followed.
                    originPosition = Input.GetTouch(0).position;
                    previousPosition = originPosition;
                }

                currentSliderTouch = Input.GetTouch(0);
                touchSliding = true;
                return;
            }
        }

        // Reached when there is no touch or none over validArea; the slide ends, and the next
        // touch starts a new one.
        touchSliding = false;
    }


    private void CheckSliderClick()
    {
        if (Input.GetMouseButton(0))
        {
            if (validArea)
            {
                if (Utility.UGUIAssistant.IsHaveTarget(Input.mousePosition, validArea.gameObject))
                {
                    if (!mouseSliding)
                    {
                        originPosition = Input.mousePosition;
                        previousPosition = originPosition;
                    }

                    mouseSliding = true;
                    return;
                }
            }
            else
            {
                if (!mouseSliding)
                {
                    originPosition = Input.mousePosition;
                    previousPosition = originPosition;
                }

                mouseSliding = true;
                return;
            }
        }

        mouseSliding = false;
    }


    private void SlidingInPhone()
    {
        if (touchSliding)
        {
            // Screen-pixel movement since the last frame: previous (100,100) and current (103,104)
            // give distance 5 and direction (0.6,0.8).
            float distance = Vector2.Distance(currentSliderTouch.position, previousPosition);
            Vector2 direction = (currentSliderTouch.position - previousPosition).normalized;
            previousPosition = currentSliderTouch.position;
            onSliding?.Invoke(distance, direction);
        }
    }


    private void SlidingInWin()
    {
        if (mouseSliding)
        {
            float distance = Vector2.Distance(Input.mousePosition, previousPosition);
            Vector2 direction = ((Vector2) Input.mousePosition - previousPosition).normalized;

            previousPosition = Input.mousePosition;
            onSliding?.Invoke(distance, direction);
        }
    }
}

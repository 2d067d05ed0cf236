/*
 * Turns mouse or first-touch input into static per-frame flags that other scripts poll. tap and
 * the four swipe flags are true for one frame only, while hold stays set from a held button or a
 * stationary touch until release. A swipe fires once the drag from its start point exceeds 100
 * pixels and then ends the drag, so one press gives at most one swipe.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public static bool tap, swipeLeft, swipeRight, swipeUp, swipeDown, hold;
    bool isDraging = false;
    Vector2 startTouch, swipeDelta;

    // Update is called once per frame
    void Update()
    {
        //Reset bools because if not it will still work after letting go
        tap = swipeDown = swipeLeft = swipeRight = swipeUp = false;

        #region Standalone Inputs
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDraging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Set on every held frame, drags included, so hold is also true during a swipe.
            hold = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            hold = false;
            isDraging = false;
            Reset();
        }
        #endregion

        #region Mobile Inputs
        if (Input.touches.Length != 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDraging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Stationary)
            {
                // A moving touch leaves hold unchanged.
                hold = true;                
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                hold = false;
                isDraging = false;
                Reset();
            }
            
        }
        #endregion

        //calculate the distance
        swipeDelta = Vector2.zero;
        if (isDraging)
        {
            // Touch wins over the mouse when both are present.
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }
        }
            

        //Did we cross the deadzone
        if (swipeDelta.magnitude > 100)
        {
            float x = swipeDelta.x;
            float y = swipeDelta.y;

            // The larger axis decides; e.g. a drag of (-150, 40) has a length of about 155,
            // crosses the dead zone, and is mostly horizontal and negative, so swipeLeft is set.
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                //Left or Right
                if (x < 0)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeRight = true;
                }

            }
            else
            {
                //Down or up
                if (y < 0)
                {
                    swipeDown = true;
                }
                else
                {
                    swipeUp = true;
                }
            }

            Reset();
        }
    }

    void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDraging = false;
    }
}

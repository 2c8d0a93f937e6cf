/*
 * Turns a press on this region into a virtual joystick. startTouch records whether the mouse
 * (touch ID -1) or a particular finger pressed, and Update follows that pointer until it is
 * released. The knob is placed in this region's local space and capped at radius. Dividing its
 * position by radius gives axes in [-1, 1].
 */
using UnityEngine;

public class VirtualJoystickRegion : MonoBehaviour
{
    public UISprite joystick;
    public GameObject background;
    public float radius;
    private bool isMouseDown = false;
    private Vector3 _axis = new Vector3();
    private Vector3 joystickPosition = new Vector3();

    /// <summary>
    /// Starts at -2, which matches neither the mouse (-1) nor any finger ID.
    /// </summary>
    private int downFingerID = -2;

    public float getAxisX()
    {
        return _axis.x;
    }

    public float getAxisY()
    {
        return _axis.y;
    }

    public void resetJoystick()
    {
        joystickPosition = Vector3.zero;
        _axis.x = 0f;
        _axis.y = 0;
    }

    public void startTouch()
    {
        isMouseDown = true;
        if (UICamera.currentTouchID == -1)
        {
            downFingerID = -1;
        }
        else
        {
            downFingerID = UICamera.currentTouchID;
        }
        updateMove();
    }
    
	void Update ()
    {
        if (isMouseDown)
        {
            updateMove();
            if (downFingerID == -1 && Input.GetMouseButtonUp(0))
            {
                resetJoystick();
                isMouseDown = false;
            }
            // Only the captured finger's Ended or Canceled phase releases the joystick; other
            // fingers are ignored.
            if (downFingerID > -1)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == downFingerID)
                    {
                        if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                        {
                            resetJoystick();
                            isMouseDown = false;
                        }
                    }
                }
            }           
        }
        
        joystick.transform.localPosition = joystickPosition;
	}

    private void updateMove()
    {
        // Defaults to the knob's current position, so on frames where the captured finger did not
        // move, the knob holds still.
        Vector3 touchPos = joystick.transform.position;
        if (downFingerID == -1)
        {
            touchPos = MonoBehaviourSingleton<GameLogic>.Instance.screenToNguiPosition(Input.mousePosition);
        }

        if (downFingerID > -1)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == downFingerID && touch.phase == TouchPhase.Moved)
                {
                    touchPos = MonoBehaviourSingleton<GameLogic>.Instance.screenToNguiPosition(touch.position);
                }
            }
        }

        joystickPosition = transform.InverseTransformPoint(touchPos);
        // Example: with radius 100, a local point (120, 160) has length 200 and becomes (60, 80),
        // so the axes read 0.6 and 0.8.
        if (joystickPosition.magnitude > radius)
        {
            joystickPosition = joystickPosition.normalized * radius;
        }
        _axis.x = joystickPosition.x / radius;
        _axis.y = joystickPosition.y / radius;
    }
}

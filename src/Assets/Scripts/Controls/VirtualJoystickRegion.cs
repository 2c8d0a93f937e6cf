using UnityEngine;

public class VirtualJoystickRegion : MonoBehaviour
{
    public UISprite joystick;
    public GameObject background;
    public float radius;
    private bool isMosueDown = false;
    private Vector3 _axis = new Vector3();
    private Vector3 joystickPositon = new Vector3();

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
        joystickPositon = Vector3.zero;
        _axis.x = 0f;
        _axis.y = 0;
    }

    public void startTouch()
    {
        isMosueDown = true;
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
        if (isMosueDown)
        {
            updateMove();
            if (downFingerID == -1 && Input.GetMouseButtonUp(0))
            {
                resetJoystick();
                isMosueDown = false;
            }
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
                            isMosueDown = false;
                        }
                    }
                }
            }           
        }
        
        joystick.transform.localPosition = joystickPositon;
	}

    private void updateMove()
    {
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

        joystickPositon = transform.InverseTransformPoint(touchPos);
        if (joystickPositon.magnitude > radius)
        {
            joystickPositon = joystickPositon.normalized * radius;
        }
        _axis.x = joystickPositon.x / radius;
        _axis.y = joystickPositon.y / radius;
    }
}

// Stand-in for NGUI's UIEventTrigger (NGUI): runs delegates on press, release and click of its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnPress(bool isPressed)
    {
        EventDelegate.Execute(isPressed ? onPress : onRelease);
    }

    public void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

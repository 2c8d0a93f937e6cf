// Stand-in for NGUI's UICamera (NGUI): the current touch and the delivery of UI events to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static int currentTouchID = -1;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}

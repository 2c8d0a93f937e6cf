// Stand-in for NGUI's UIRect (NGUI): the common base of widgets and panels, with their alpha and parent rect.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
            }
            return null;
        }
    }
}

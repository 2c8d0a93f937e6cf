// Stand-in for NGUI's UIScrollView (NGUI): scrolls its content by moving it up or down.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private const float ScrollStep = 100f;

    public void Scroll(float delta)
    {
        Vector3 position = transform.localPosition;
        position.y += delta * ScrollStep;
        transform.localPosition = position;
    }
}

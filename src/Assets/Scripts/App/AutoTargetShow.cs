/*
 * Shows or hides each direct child that carries a TargetController; hiding skips children whose
 * IsAlive is false and passes (false, true), and grandchildren are never visited.
 */
using UnityEngine;

public class AutoTargetShow : MonoBehaviour
{
    public void show()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            TargetController tc = transform.GetChild(i).GetComponent<TargetController>();
            if (tc != null)
            {
                tc.show();
            }
        }
    }

    public void hide()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            TargetController tc = transform.GetChild(i).GetComponent<TargetController>();
            if (tc != null && tc.IsAlive)
            {
                tc.hide(false, true);
            }
        }
    }
}

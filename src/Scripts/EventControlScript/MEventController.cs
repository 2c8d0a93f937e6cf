/*
 * Routes the left mouse button to MEvent components: a press raycasts up to 10 units from the main
 * camera with layer mask 256 and calls Press with the hit point, and the release goes to that same
 * object even if the pointer has moved away.
 */
using UnityEngine;

public class MEventController : MonoBehaviour
{
    private MEvent PressedEvent;

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10, 256))
            {
                PressedEvent = hit.transform.GetComponent<MEvent>();

                if (PressedEvent != null)
                {
                    PressedEvent.Press(hit.point);
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && PressedEvent != null)
        {
            PressedEvent.Release();
            PressedEvent = null;
        }
    }
}

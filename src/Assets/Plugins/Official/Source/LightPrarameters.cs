/*
 * Editor context-menu action that doubles the intensity of each active Light on this object and
 * its descendants.
 */
using UnityEngine;

public class LightPrarameters : MonoBehaviour
{
    [ContextMenu("Set x2 Intensivity")]
    public void SetIntencivity()
    {
        Debug.Log("safgsdf");
        Light[] lights = gameObject.GetComponentsInChildren<Light>();
        foreach (var light in lights)
        {
            light.intensity *= 2;
        }
    }
}

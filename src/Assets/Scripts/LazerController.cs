/*
 * Puts a laser dot where a 50-unit raycast hits. The ray goes from the screen centre normally, or
 * along this object's forward axis while WeaponBase simulates. With no hit, the dot is hidden.
 */
using UnityEngine;

public class LazerController : MonoBehaviour
{
    public RaycastHit HitPoint;
    public GameObject LazerPoint;
    public float DeltaScale;
	
	void Update ()
    {
        if (!MonoBehaviourSingleton<WeaponBase>.Instance.IsSimulation)
        {
            UpdateLaser(Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 1f)), out HitPoint, 50f));
        }
        else
        {
            UpdateLaser(Physics.Raycast(transform.position, transform.forward, out HitPoint, 50f));
        }
	}

    void UpdateLaser(bool _hit = true)
    {
        if (_hit)
        {
            // The 0.01 offset along the normal keeps the dot from being drawn inside the surface.
            LazerPoint.transform.position = HitPoint.point + HitPoint.normal * 0.01f;
            LazerPoint.transform.forward = HitPoint.normal;
            // Scale grows linearly with distance from this object; at distance 5 with DeltaScale
            // 10, each axis is 0.5.
            LazerPoint.transform.localScale = Vector3.Distance(transform.position, HitPoint.point) / DeltaScale * Vector3.one;
            if (!LazerPoint.activeSelf)
            {
                LazerPoint.SetActive(true);
            }
        }
        else
        {
            if (LazerPoint.activeSelf)
            {
                LazerPoint.SetActive(false);
            }
        }
    }
}

/*
 * Orbits CameraRoot around Anchor using drags and pinch zoom. StartPress decides what a press
 * does: two touches start scaling; otherwise a hit on a weapon part clicks that part, and anything
 * else starts rotation. Update changes rotation and distance only while no part is held. It then
 * smooths every frame toward the target orientation and pulls the camera in front of any collider
 * between it and the anchor.
 */
using UnityEngine;

public class RotationController : MonoBehaviour
{
    // Mouse Down
    public bool IsCanHit = false;
    private Vector3 _oldMousePosition = Vector2.zero;
    public bool IsRotate = false;

    // Scale
    public bool IsScale = false;
    public float ActiveScale = 0.0f;
    public float OldScale = 0.0f;

    // Pull weapon part
    public UsingWeaponPart HitPart = null;

    public Vector3 WeaponRotation = Vector2.zero;
    public float Distance;
    public Vector3 Anchor = Vector2.zero;

    public float RotationSmooth;
    public float RotationSpeed;

    public Transform CameraRoot = null;
    
    private Vector3 _raycastStart = Vector3.zero;
	private Vector3 _raycastEnd = Vector3.zero;
	private float _camDistance = 0.0f;
    
    public void StartPress()
    {
        if(Input.touchCount >= 2)
        {
            IsScale = true;
            
            ActiveScale = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            OldScale = ActiveScale;
        }
        else
        {
            RaycastHit _hit;
            // The ray tests only layer 8, out to 5 units. During a reload a part hit is ignored,
            // and no rotation starts either.
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit, 5, 1 << 8) && IsCanHit)
            {
				if(WeaponBase.Instance.IsReloading)
				{
					return;
				}

                // Set hit object
                HitPart = _hit.transform.GetComponent<UsingWeaponPart>();
                HitPart.OnClick();
            }
            else
            {
                IsRotate = true;
                _oldMousePosition = Input.mousePosition;
            }
        }
    }

    public void StopPress()
    {
        if(IsScale)
        {
            IsScale = false;
        }
        else
        {
            IsRotate = false;
        }

        // Clear hit part
        HitPart = null; 
    }

    public void Update()
    {	
        // If not hit part
        if(HitPart == null)
        {
            // Check only rotate
            if(IsRotate && !IsScale)
            {
                Vector3 _offsetMousePosition = Input.mousePosition - _oldMousePosition;
                // Converting pixels to dp makes the drag speed independent of screen density. A
                // vertical drag changes pitch, with the sign inverted, and a horizontal drag
                // changes yaw.
                WeaponRotation += new Vector3(DisplayMetricsAndroid.DpFromPx(-(int)_offsetMousePosition.y) * RotationSpeed, DisplayMetricsAndroid.DpFromPx((int)_offsetMousePosition.x) * RotationSpeed, 0);
                // Wrapping by 360 keeps the yaw within roughly ±360 degrees instead of growing
                // without bound.
                if(WeaponRotation.y > 360)
                {
                    WeaponRotation.y -= 360;
                }

                if(WeaponRotation.y < -360)
                {
                    WeaponRotation.y += 360;
                }

                // Pitch is clamped to ±60 degrees.
                WeaponRotation.x = Mathf.Clamp(WeaponRotation.x, -60, 60);
                
                _oldMousePosition = Input.mousePosition;
            }

            // Zoom
            if(IsScale)
            {
                ActiveScale = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                // The ratio of the current finger spread to the previous one scales the distance.
                // Going from 100 to 110 px divides Distance by 1.1, which moves the camera closer,
                // and the result is clamped to the range 0.2 to 1.0.
                float _newScale = ActiveScale / OldScale;
                Distance /= _newScale;

                Distance = Mathf.Clamp(Distance, 0.2f, 1.0f);
                
                OldScale = ActiveScale;

                // ---------------------------------------
				// Calculate
                if(IsCanHit == false)
                {
                    // When part hits are disabled, the anchor shifts sideways by half the
                    // distance.
                    Anchor.x = Distance * 0.5f;
                }
				// ---------------------------------------
            }
        }

        // Finish rotation
        Quaternion _targetRot = Quaternion.Euler(WeaponRotation.x, WeaponRotation.y, 0);
        // Slerping from the current rotation by deltaTime*RotationSmooth each frame eases the
        // camera toward the target rather than snapping.
        _targetRot = Quaternion.Slerp(CameraRoot.rotation, _targetRot, Time.deltaTime * RotationSmooth);

        // Zoom
        Vector3 _targetCamPos = _targetRot * (new Vector3(0.0f, 0.0f, -Distance) + Anchor);

		// Draw raycast
		_raycastStart = _targetRot * (new Vector3(0, 0, -1.1f) + Anchor);
        // The ray runs from 1.1 units out (beyond the largest distance) inward to 0.1 units short
        // of the requested camera spot. With Distance 0.5 and a hit 0.8 from the anchor, the
        // camera is placed at 0.9.
        _raycastEnd = _targetRot * (new Vector3(0, 0, -Distance + 0.1f) + Anchor);
		_camDistance = Vector3.Distance(_raycastStart, _raycastEnd);
		RaycastHit _hit;
		if(Physics.Raycast(_raycastStart, _raycastEnd - _raycastStart, out _hit, _camDistance))
		{
			float _distToPlane = Vector3.Distance(_targetRot * Anchor, _hit.point);
			_targetCamPos = _targetRot * (new Vector3(0, 0, -_distToPlane - 0.1f) + Anchor);
		}
		
		Debug.DrawLine(_raycastStart, _raycastEnd);
        Debug.DrawRay(_raycastStart, (_raycastEnd - _raycastStart) * _camDistance, Color.red);

        // Position and rotation are applied every frame, including while a part is held.
        CameraRoot.position = _targetCamPos;
        CameraRoot.rotation = _targetRot;
    }
}

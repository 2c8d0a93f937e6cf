/*
 * Base for draggable weapon parts. Once OnClick sets IsUsed, Update raycasts from the mouse,
 * projects the drag onto the part's local Axis and turns it into a signed Distance clamped to
 * MinDistance..MaxDistance. Subclasses react through OnMinDistance, OnMaxDistance and OnMove. A
 * mouse release calls OnReset, which by default returns the part to its start pose. When the ray
 * leaves the surface, LastProjection and LastInvers keep the drag already made, so a later drag
 * continues from there.
 */
using UnityEngine;

public class UsingWeaponPart : MonoBehaviour
{
    protected Vector3 InitPosition;
    protected Vector3 InitRotation;
    public float MinDistance;
    public float MaxDistance;
    public bool IsUsed = false;
    public bool IsFocused = false;

    protected Vector3 FirstPoint;
    protected Vector3 SecondPoint;
    
    public float Distance;
    public float LastDistance;

    public Vector3 Projection;
    public Vector3 DeltaProjection;
    public Vector3 LastProjection;
    
    public Vector3 Axis;
    
    /// <summary>
    /// Sign of the current drag along Axis; it is copied into LastInvers when the ray misses.
    /// </summary>
    public float Invers = 0;
    public float LastInvers = 0;

    public virtual void OnMinDistance()
    {
        
    }

    public virtual void OnMaxDistance()
    {
                
    }

    public virtual bool OnMove(float _distance)
    {
        return true;
    }

    public virtual void OnReset()
    {
        IsUsed = IsFocused = false;
        transform.position = InitPosition;
        transform.eulerAngles = InitRotation;
    }

    public virtual void OnClick()
    {
        IsUsed = true;
        IsFocused = false;
        LastProjection = Projection = Vector3.zero;
    }


    /// <summary>
    /// Records the start pose that OnReset and the move offsets use, then calls OnMaxDistance once
    /// as if the part rested at its maximum.
    /// </summary>
    public virtual void Start()
    {
        InitPosition = transform.position;  
        InitRotation = transform.eulerAngles;
        OnMaxDistance();
    }
    
    public virtual void Update()
    {
        if (!IsUsed)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnReset();
            return;
        }

        if (!IsFocused)
        {
            RaycastHit hit;
            // The first hit must be this part itself; later frames accept a hit on any collider in
            // the same mask.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10f, 256) && hit.transform == transform)
            {
                IsFocused = true;
                FirstPoint = hit.point;
            }
        }
        else
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10f, 256))
            {
                SecondPoint = hit.point;

                DeltaProjection = Vector3.Project(SecondPoint-FirstPoint, transform.TransformDirection(Axis));

                // Example: with Axis forward, a drag of 0.03 backward and nothing banked gives
                // Invers -1 and Distance -0.03.
                if (Vector3.Dot(SecondPoint - FirstPoint, transform.TransformDirection(Axis)) < 0)
                {
                    Invers = -1;
                }
                else
                {
                    Invers = 1;
                }

                Distance = Invers * DeltaProjection.magnitude + LastInvers * LastProjection.magnitude;
                
                // The end handlers are called on every frame the drag stays clamped, so subclasses
                // must guard against repeated calls. The part is not moved while clamped.
                if (Distance < MinDistance)
                {
                    Distance = MinDistance;
                    OnMinDistance();
                }
                else
                if (Distance > MaxDistance)
                {
                    Distance = MaxDistance;
                    OnMaxDistance();
                }
                else
                if (OnMove (Distance))
                {
                    Projection = DeltaProjection;
                    transform.position = InitPosition + Projection + LastProjection;
                }
            }
            else
            {
                // Banking the current projection here lets the next drag add to it rather than
                // start from zero.
                IsFocused = false;
                LastInvers = Invers;
                LastProjection = Projection + LastProjection;
                Projection = Vector3.zero;
            }
        }
    }

    public void OnDrawGizmos()
    {            
        if (Application.isEditor)
        {
            Debug.DrawLine(FirstPoint, SecondPoint);
            Debug.DrawRay(FirstPoint, Projection, Color.green);
            Debug.DrawRay(transform.position, transform.TransformDirection(Axis) * 0.1f, Color.blue);
        }
    }
}

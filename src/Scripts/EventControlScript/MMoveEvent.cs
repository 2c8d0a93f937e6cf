/*
 * Lets the user drag an object along one of its local axes. Press starts tracking. Each frame,
 * Update raycasts from the mouse against layer 8 (mask 256), up to 10 units, and places the object
 * along Axis by the drag length, clamped between the two limits. Nearing the negative end fires
 * NegativeEvent, and only after that can nearing the positive end fire PositiveEvent, so the two
 * alternate. Release fires the event for the end being held and restores the starting pose.
 */
using UnityEngine;

public class MMoveEvent : MClickEvent
{
    protected Vector3 InitPosition;
    protected Vector3 InitRotation;

    public bool IsUsing = false, IsFocused = false;
    private Vector3 StartPoint;

    public Vector3 Axis;
    /// <summary>
    /// When the pointer slides off the object, the drag so far is banked in LastProjection and
    /// LastInvers, so the next drag segment continues from there.
    /// </summary>
    private Vector3 Projection, LastProjection;
    private float Invers, LastInvers;

    public float Distance;

    public float NegativeClampDistance;
    public float DistanceToNegativeEvent;
    public EventDelegate NegativeEvent;
    public EventDelegate ReleaseNegativeEvent;

    public float PositiveClampDistance;
    public float DistanceToPositiveEvent;
    public EventDelegate PositiveEvent;
    public EventDelegate ReleasePositionEvent;

    public bool IsCanPositive = false;

    public EMoveStateEvent CurrentMovingState = EMoveStateEvent.NONE;

    public void Start()
    {
        InitPosition = transform.position;
        InitRotation = transform.eulerAngles;
    }

    /// <summary>
    /// Also clears the banked drag and requires the negative event again before a positive one.
    /// </summary>
    public void Reset()
    {
        transform.eulerAngles = InitRotation;
        transform.position = InitPosition;

        Invers = LastInvers = 0;
        Projection = LastProjection = Vector3.zero;
        IsCanPositive = false;
    }

    public override void Press(Vector3 _point)
    {
        base.Press(_point);
        StartPoint = _point;
        IsUsing = true;
        IsFocused = true;
        IsCanPositive = false;
        CurrentMovingState = EMoveStateEvent.NONE;
    }

    public override void Release()
    {
        base.Release();

        if(CurrentMovingState == EMoveStateEvent.ON_POSITIVE)
        {
            ReleasePositionEvent.Execute();
        }
        else if(CurrentMovingState == EMoveStateEvent.ON_NEGATIVE)
        {
            ReleaseNegativeEvent.Execute();
        }
        
        IsUsing = false;
        Reset();
    }

    public void Update()
    {
        if (!IsUsing)
        {
            return;
        }

        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10, 256))
        {
            if (hit.transform != transform)
            {
                return;
            }

            if (!IsFocused)
            {
                StartPoint = hit.point;
                IsFocused = true;
            }

            Vector3 _projection = Vector3.Project(hit.point - StartPoint, transform.TransformDirection(Axis));

            if (Vector3.Dot(hit.point - StartPoint, transform.TransformDirection(Axis)) < 0)
            {
                Invers = -1;
            }
            else
            {
                Invers = 1;
            }

            // This is the signed length of the current segment plus the banked part. Example: with
            // 0.05 banked forward and the current drag 0.02 backward, the result is 0.05 - 0.02 =
            // 0.03 before clamping.
            Distance = Invers * _projection.magnitude + LastInvers * LastProjection.magnitude;
            Distance = Mathf.Clamp(Distance, NegativeClampDistance, PositiveClampDistance);

            // Example: with clamps -0.1 and 0.1 and both event distances 0.02, the state is
            // negative below -0.08 and positive above 0.08.
            if (Distance < NegativeClampDistance + DistanceToNegativeEvent)
            {
                CurrentMovingState = EMoveStateEvent.ON_NEGATIVE;
                if (!IsCanPositive)
                {
                    NegativeEvent.Execute();
                    IsCanPositive = true;
                }
            }
            else if (Distance > PositiveClampDistance - DistanceToPositiveEvent)
            {
                CurrentMovingState = EMoveStateEvent.ON_POSITIVE;
                if (IsCanPositive)
                {
                    PositiveEvent.Execute();
                    IsCanPositive = false;
                }
            }
            else
            {
                CurrentMovingState = EMoveStateEvent.NONE;
            }

            Projection = _projection;

            // The position is recomputed from InitPosition every frame rather than accumulated.
            transform.position = InitPosition + transform.TransformDirection(Axis) * Distance;
        }
        else
        {
            // Banks the drag only on the first missed frame. The next hit re-takes StartPoint, so
            // a new segment starts from zero.
            if (IsFocused)
            {
                IsFocused = false;
                LastInvers = Invers;
                LastProjection = Projection + LastProjection;
            }
        }
    }

    /// <summary>
    /// Draws the current drag projection in green from StartPoint, and the drag axis in blue.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (Application.isEditor)
        {
            Debug.DrawRay(StartPoint, Projection, Color.green);
            Debug.DrawRay(transform.position, transform.TransformDirection(Axis) * 0.1f, Color.blue);
        }
    }
}

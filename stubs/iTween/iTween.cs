// Stand-in for iTween (iTween): linear move, rotate and scale tweens over game time, with delay, speed, paths and oncomplete.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        /// <summary>
        /// Only linear exists here and no easetype argument is read, so every tween runs at a
        /// constant rate, whereas iTween offers many ease curves and defaults to easeOutExpo.
        /// </summary>
        linear
    }

    private static List<iTween> tweens = new List<iTween>();

    private string type;
    private Hashtable args;
    private bool isLocal;
    private bool isRunning;
    private bool isPaused;
    private bool isDone;
    private float delay;
    private float time;
    private float elapsed;
    private Vector3 from;
    private Vector3 to;
    private Vector3 end;
    private Vector3[] path;
    private float pathLength;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    public static void Pause()
    {
        tweens.RemoveAll(tween => tween == null);
        foreach (iTween tween in tweens)
        {
            tween.isPaused = true;
        }
    }

    public static void Resume()
    {
        tweens.RemoveAll(tween => tween == null);
        foreach (iTween tween in tweens)
        {
            tween.isPaused = false;
        }
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        tweens.RemoveAll(t => t == null);
        tweens.Add(tween);
    }

    private void Update()
    {
        if (isPaused || isDone || args == null)
        {
            return;
        }
        if (!isRunning)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
        }
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            Complete();
        }
        else
        {
            Apply(elapsed / time);
        }
    }

    private void Begin()
    {
        isRunning = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.isRunning && !other.isDone && other.type == type)
            {
                other.Dispose();
            }
        }
        // The looptype, onstart and onupdate arguments are never read in this stub, whereas iTween
        // loops tweens and sends those messages.
        isLocal = args.Contains("islocal") && (bool)args["islocal"];
        float distance;
        if (type == "move" && args.Contains("path"))
        {
            Vector3 start = isLocal ? transform.localPosition : transform.position;
            List<Vector3> points = new List<Vector3>((Vector3[])args["path"]);
            if (points.Count == 0 || points[0] != start)
            {
                points.Insert(0, start);
            }
            path = points.ToArray();
            pathLength = 0f;
            for (int i = 1; i < path.Length; i++)
            {
                pathLength += Vector3.Distance(path[i - 1], path[i]);
            }
            distance = pathLength;
            end = path[path.Length - 1];
        }
        else if (type == "move")
        {
            from = isLocal ? transform.localPosition : transform.position;
            end = to = (Vector3)args["position"];
            distance = Vector3.Distance(from, to);
        }
        else if (type == "rotate")
        {
            from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
            end = (Vector3)args["rotation"];
            to = from + new Vector3(Mathf.DeltaAngle(from.x, end.x), Mathf.DeltaAngle(from.y, end.y), Mathf.DeltaAngle(from.z, end.z));
            distance = Vector3.Distance(from, to);
        }
        else
        {
            from = transform.localScale;
            end = to = (Vector3)args["scale"];
            distance = Vector3.Distance(from, to);
        }
        if (args.Contains("speed"))
        {
            time = distance / System.Convert.ToSingle(args["speed"]);
        }
        else
        {
            time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        }
    }

    private void Apply(float t)
    {
        if (path != null)
        {
            // The path is followed along straight segments at an even speed, whereas iTween moves
            // along a smoothed curve through the points.
            float distance = t * pathLength;
            int i = 1;
            while (i < path.Length - 1 && distance > Vector3.Distance(path[i - 1], path[i]))
            {
                distance -= Vector3.Distance(path[i - 1], path[i]);
                i++;
            }
            Vector3 direction = path.Length > 1 ? path[i] - path[i - 1] : Vector3.zero;
            float length = direction.magnitude;
            Set(length > 0f ? path[i - 1] + direction * Mathf.Min(distance / length, 1f) : path[i - 1]);
            if (args.Contains("orienttopath") && (bool)args["orienttopath"] && length > 0f)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }
        else
        {
            Set(Vector3.Lerp(from, to, t));
        }
    }

    private void Set(Vector3 value)
    {
        if (type == "move" && isLocal)
        {
            transform.localPosition = value;
        }
        else if (type == "move")
        {
            transform.position = value;
        }
        else if (type == "rotate" && isLocal)
        {
            transform.localEulerAngles = value;
        }
        else if (type == "rotate")
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.localScale = value;
        }
    }

    private void Complete()
    {
        Apply(1f);
        Set(end);
        isDone = true;
        tweens.Remove(this);
        if (args.Contains("oncomplete"))
        {
            GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            if (target != null)
            {
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            }
        }
        Destroy(this);
    }

    private void Dispose()
    {
        isDone = true;
        tweens.Remove(this);
        Destroy(this);
    }
}

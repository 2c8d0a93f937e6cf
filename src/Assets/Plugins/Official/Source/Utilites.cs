/*
 * Stateless static helpers for platform checks, walking transform hierarchies, clamping angles and
 * pausing UITweener components. PauseAllTweens and UnpauseAllTweens work as a pair: pass the list
 * returned by the first back to the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utilites {

    public static bool isAutoDieTargets()
    {
        return false;
    }

    public static bool isEditor()
    {
        return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
    }

    /// <summary>
    /// Sets the layer depth-first on this object and every descendant, active or not.
    /// </summary>
    public static void ChangeLayersRecursively(Transform trans, int newLayer)
    {
        trans.gameObject.layer = newLayer;
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, newLayer);
        }
    }

    /// <summary>
    /// Checks the direct children by name first, then recurses into each child in order, returning
    /// the first match. t itself is never matched, and a node with no children returns null.
    /// </summary>
    public static Transform findChildRecursively(Transform t, string name)
    {
        if (t.childCount == 0)
        {
            return null;
        }

        Transform result = t.FindChild(name);
        if (result != null)
        {
            return result;
        }

        for (int i = 0; i < t.childCount; i++)
        {
            result = findChildRecursively(t.GetChild(i), name);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Works on angles wrapped into [0, 360). Each bound test folds values above 180 down by 180
    /// and flips the comparison once per fold. The min test runs first and may replace angle with
    /// min before the max test runs. Example with min -30 (330) and max 30: angle 60 fails the max
    /// test and returns 30, angle 200 fails the min test and returns 330, and angle 350 passes
    /// both. Results stay in [0, 360), not in a signed range.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        angle = Mathf.Repeat(angle, 360);
        min = Mathf.Repeat(min, 360);
        max = Mathf.Repeat(max, 360);
        bool inverse = false;
        var tmin = min;
        var tangle = angle;
        if (min > 180)
        {
            inverse = !inverse; tmin -= 180;
        }
        if (angle > 180)
        {
            inverse = !inverse; tangle -= 180;
        }
        var result = !inverse ? tangle > tmin : tangle < tmin;
        if (!result)
        {
            angle = min;
        }
        inverse = false;
        tangle = angle;
        var tmax = max;
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180)
        {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result)
        {
            angle = max;
        }
        return angle;
    }

    /// <summary>
    /// Only components on the object itself are checked, not its children. A null object gives an
    /// empty list.
    /// </summary>
    public static List<UITweener> PauseAllTweens(GameObject gameObject)
    {
        List<UITweener> tweenersList = new List<UITweener>();
        if (gameObject != null)
        {
            UITweener[] tweeners = gameObject.GetComponents<UITweener>();
            foreach (UITweener tweener in tweeners)
            {
                if (tweener.enabled)
                {
                    tweenersList.Add(tweener);
                    tweener.enabled = false;
                }
            }
        }
        return tweenersList;
    }

    /// <summary>
    /// Tweeners that were already disabled before the pause are absent from the list, so they stay
    /// off.
    /// </summary>
    public static void UnpauseAllTweens(GameObject gameObject, List<UITweener> pausedTweeners)
    {
        if (gameObject != null)
        {
            UITweener[] tweeners = gameObject.GetComponents<UITweener>();

            foreach (UITweener tweener in tweeners)
            {
                if (pausedTweeners.Contains(tweener))
                {
                    tweener.enabled = true;
                }
            }
        }
    }

}

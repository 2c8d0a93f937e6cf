// Stand-in for the MoPub ad SDK's event manager (MoPub): tells listeners that a banner has loaded.
public static class MoPubCrossManager
{
    public static event System.Action onAdLoadedEvent;

    internal static void RaiseAdLoaded()
    {
        if (onAdLoadedEvent == null)
        {
            return;
        }
        foreach (System.Action listener in onAdLoadedEvent.GetInvocationList())
        {
            UnityEngine.Object owner = listener.Target as UnityEngine.Object;
            if (listener.Target is UnityEngine.Object && owner == null)
            {
                continue;
            }
            listener();
        }
    }
}

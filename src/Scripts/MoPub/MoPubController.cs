/*
 * Places a banner ad at the bottom-left of Target as seen through GUICamera and shows or hides it
 * by NeedShow. Refresh runs on enable, or, if no ad has loaded yet, when onAdLoadedEvent fires.
 * While enabled, Instance points to this controller.
 */
using UnityEngine;

public class MoPubController : MonoBehaviour
{
	public static MoPubController Instance = null;

	public Transform Target = null;
	public Camera GUICamera = null;
	public bool NeedShow = false;
	public int X = 0;
	public int Y = 0;

	public void OnEnable()
	{
		if(MoPub.HasAd == false)
		{
			Debug.Log("MoPub wait");
			MoPubCrossManager.onAdLoadedEvent += Refresh;
		}
		else
		{
			Refresh();
		}

		Debug.Log("Enable");

		Instance = this;
	}

	public void Refresh()
	{
		if(NeedShow)
		{
			// Offsets of 160 dp and 25 dp are converted to pixels and subtracted from the
			// placement point.
			int _x = MoPub.GetPlacementCoordX(MoPubPosType.BottomLeft, Target, GUICamera) - DisplayMetricsAndroid.PxFromDp(160);
			int _y = MoPub.GetPlacementCoordY(MoPubPosType.BottomLeft, Target, GUICamera) - DisplayMetricsAndroid.PxFromDp(25);
			
			// Set position
			MoPub.Reposition(0, _x, _y);
		}

		// When NeedShow is false, the banner is hidden even though it is not repositioned.
		MoPub.HideBanner(!NeedShow);
	}

	public void OnDisable()
	{
		Instance = null;
		MoPubCrossManager.onAdLoadedEvent -= Refresh;
	}
}

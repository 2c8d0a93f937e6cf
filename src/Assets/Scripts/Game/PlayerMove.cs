/*
 * Walks the player through the current level's children named "Spot" plus
 * GameLogic.currentSpotIndex. moveNext places the player at spot 1; for later spots it shows that
 * spot's AutoTargetShow children and, after a one-second delay, calls rotateToMoveDirection, which
 * levels both look containers and starts animateMove along the spot's iTweenPath. onCompleteMove
 * then hides those targets, asks GameLogic to set up the next spot and stops the step bob.
 * isMoving is shared with GamePlayerController, which limits looking while it is set.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviourSingleton<PlayerMove>
{
	private Transform targetSpot;
	private iTween PlayerTweenPosition;
	public float moveSpeed = 1.0f;
	public bool isMoving;
	
	public bool isRotatingToDirection {get; private set;}
	
	private void Start ()
	{
		
	}
	
	/// <summary>
	/// Returns false when no spot child has the current index.
	/// </summary>
	public bool moveNext ()
	{
		targetSpot = MonoBehaviourSingleton<GameLogic>.Instance.currentLevel.transform.FindChild ("Spot" + MonoBehaviourSingleton<GameLogic>.Instance.currentSpotIndex);

		if (targetSpot != null) {
			if (MonoBehaviourSingleton<GameLogic>.Instance.currentSpotIndex == 1) {//First spot
				GamePlayerController gamePlayerController = MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController;
				gamePlayerController.transform.position = targetSpot.transform.position;
				gamePlayerController.transform.eulerAngles = targetSpot.transform.eulerAngles;
			} else {
				for (int i = 0; i < targetSpot.childCount; i++) {
					AutoTargetShow autoTargetShow = targetSpot.GetChild (i).GetComponent<AutoTargetShow> ();
					if(autoTargetShow != null){
						autoTargetShow.show ();
					}
				}
				
				// A zero-time MoveTo with a one-second delay serves as a timer whose oncomplete
				// calls rotateToMoveDirection; it also places this object at Vector3.zero.
				iTween.MoveTo (gameObject,
					iTween.Hash ("time", 0f, "delay", 1f, "oncomplete", "rotateToMoveDirection", "oncompletetarget",
						gameObject, "position", Vector3.zero));
			}
					
			return true;
		}
		return false;
	}
	
	public void rotateToMoveDirection ()
	{
		isRotatingToDirection = true;
		isMoving = true;
		GamePlayerController gamePlayerController = MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController;
		
		iTween.RotateTo (gamePlayerController.containerRotationX.gameObject,
			iTween.Hash ("rotation", Vector3.zero, "easetype", iTween.EaseType.linear, "islocal", true, "speed", 20f));

		iTween.RotateTo (gamePlayerController.containerRotationY.gameObject,
			iTween.Hash ("rotation", Vector3.zero, "easetype", iTween.EaseType.linear, "islocal", true, "speed", 20f));
			
		MonoBehaviourSingleton<GamePlayerController>.Instance.AngleX = 0;
		MonoBehaviourSingleton<GamePlayerController>.Instance.AngleY = 0;
		
		animateMove ();
	}	
	
	void animateMove ()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.StartStepAnim ();
		isRotatingToDirection = false;
		iTweenPath iTweenPathPlayer = targetSpot.GetComponent<iTweenPath> ();
		// The path, with orienttopath, turns the player along the route at moveSpeed; oncomplete
		// calls onCompleteMove on this object.
		Vector3[] nodes = iTweenPathPlayer.nodes.ToArray ();
		iTween.MoveTo (MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.gameObject,
			iTween.Hash (
			"path", nodes,
			"speed", moveSpeed,
			"orienttopath", true, 
			"easetype", iTween.EaseType.linear, 
			"looktime", 1.0f, "delay", 0f,
			"oncomplete", "onCompleteMove", "oncompletetarget", gameObject));
	}
	
	public void onCompleteMove ()
	{
		isMoving = false;
		// Uses the same index moveNext used, read before initializeNextSpot runs, so the targets
		// it showed are the ones hidden.
		Transform currentSpot = MonoBehaviourSingleton<GameLogic>.Instance.currentLevel.transform.FindChild 
			("Spot" + MonoBehaviourSingleton<GameLogic>.Instance.currentSpotIndex);
		for (int i = 0; i < currentSpot.childCount; i++) {
			AutoTargetShow autoTargetShow = currentSpot.GetChild (i).GetComponent<AutoTargetShow> ();
			if(autoTargetShow != null){
				autoTargetShow.hide ();
			}
		}
		MonoBehaviourSingleton<GameLogic>.Instance.initializeNextSpot ();
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.StopStepAnim ();
	}
	
	void LateUpdate ()
	{
		if(isMoving){
			Transform camera = MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.transform;
			Vector3 tempAngle = camera.eulerAngles;
			// LateUpdate runs after the frame's Update work, so this pitch clamp of ±5 overrides
			// the orientation set during the walk.
			tempAngle.x = Utilites.ClampAngle (tempAngle.x, -5, 5);
			camera.eulerAngles = tempAngle;
		}
		
	}
}

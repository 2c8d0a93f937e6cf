/*
 * Runs the first-person player rig: it spawns the current weapon, turns mouse drags, touches and a
 * joystick into yaw on containerRotationY and pitch on containerRotationX, and fires screen-centre
 * raycasts whenever the weapon calls back OnShoot. initialize must run first, since it loads the
 * gun and picks the normal and zoomed poses that switchAimType, StartReload and OnReloadEnd later
 * tween weaponParent between. In the playing states each Update auto-reloads an empty weapon,
 * applies look input, and eases the weapon back toward its normal rotation after sway. While
 * PlayerMove.isMoving is set, look angles are kept in AngleX and AngleY and clamped to a narrow
 * cone.
 */
using UnityEngine;

public class GamePlayerController : MonoBehaviourSingleton<GamePlayerController>
{
	public Transform containerRotationX;
	public Transform containerRotationY;
	
	private float limitRotationX = 90;
	/// <summary>
	/// At 360 the yaw clamp in rotatePlayer is skipped, so yaw is free; a smaller value would cap
	/// each call's step, not total yaw.
	/// </summary>
	private float limitRotationY = 360;
	
	public TweenPosition tweenPositionSteps;
	public TweenRotation tweenRotationSteps;
	public Transform weaponParent;
	
	/// <summary>
	/// Only normal aim gets weapon sway in rotatePlayer and the settle-back in
	/// updateWeaponRotation.
	/// </summary>
	public bool isNormalAimType = true;
	
	private Vector3 weaponNormalPosition;
	private Vector3 weaponNormalRotation;
	
	private Vector3 weaponZoomPosition;
	private Vector3 weaponZoomRotation;
	
	public void initialize ()
	{
		loadGun ();
		// An id matching no case leaves the four pose fields at whatever they already held, zero
		// on the first call.
		switch(PlayerData.CurrentWeapon) {
			case "Gun_01":
				weaponNormalPosition = new Vector3 (0.1034741f, -0.12182f, 0.2943018f);
				weaponNormalRotation  = new Vector3 (1.980292f, 1.81682f, -0.8674011f);

				weaponZoomPosition = new Vector3 (0f, -0.069f, 0.18f);
				weaponZoomRotation  = new Vector3 (-0.5400085f, 0f, 0);
				break;
			case "Gun_02":
				weaponNormalPosition = new Vector3 (0.1034741f, -0.12182f, 0.2943018f);
				weaponNormalRotation  = new Vector3 (1.980292f, 1.81682f, -0.8674011f);

				weaponZoomPosition = new Vector3 (0f, -0.069f, 0.18f);
				weaponZoomRotation  = new Vector3 (-0.5400085f, 0f, 0);
				break;
			case "Rifle_01":
				weaponNormalPosition = new Vector3 (0.1076091f, -0.1657045f, 0.2450469f);
				weaponNormalRotation  = new Vector3 (-0.3926392f, 1.852735f, -0.8668823f);
							
				weaponZoomPosition = new Vector3 (0.0029f, -0.1635f, 0.2300f);
				weaponZoomRotation  = Vector3.zero;
				break;
			case "Rifle_02":				
				weaponNormalPosition = new Vector3 (0.1128265f, -0.1496605f, 0.2656335f);
				weaponNormalRotation  = new Vector3 (-1.411469f, 1.868161f, -0.867157f);
				
				weaponZoomPosition = new Vector3 (-0.002221853f, -0.1479419f, 0.1503009f);
				weaponZoomRotation  = new Vector3 (-0.1900024f, 0f, -0.8674316f);
				break;
			case "Uzi_01":
				weaponNormalPosition = new Vector3 (0.09437793f, -0.1424013f, 0.1787542f);
				weaponNormalRotation  = new Vector3 (-5.329529f, -2.886047f, 0.02283352f);
				
				weaponZoomPosition = new Vector3 (0.0f, -0.1350f, 0.06000015f);
				weaponZoomRotation  = new Vector3 (-1.990417f, -0.3210754f, -0.05804443f);
				break;
			case "Uzi_02":
				weaponNormalPosition = new Vector3 (0.09437793f, -0.1424013f, 0.1787542f);
				weaponNormalRotation  = new Vector3 (-5.329529f, -2.886047f, 0.02283352f);
				
				weaponZoomPosition = new Vector3 (-0.0008623898f, -0.1484012f, 0.2105455f);
				weaponZoomRotation  = new Vector3 (-1.990448f, -0.321106f, -0.05807495f);
				break;
			case "Shotgun_01":
				weaponNormalPosition = new Vector3 (0.09320319f, -0.1421168f, 0.01256518f);
				weaponNormalRotation  = new Vector3 (0.09281846f, 2.080173f, 0.1827642f);
				
				weaponZoomPosition = new Vector3 (0.0004010797f, -0.1187362f, 0.03678225f);
				weaponZoomRotation  = new Vector3 (-3.682892f, -0, 0);
				break;
			case "Shotgun_02":
				weaponNormalPosition = new Vector3 (0.09685904f, -0.1422761f, 0.1121113f);
				weaponNormalRotation  = new Vector3 (0.09159897f, 2.102961f, 0.1830696f);
				
				weaponZoomPosition = new Vector3 (0.0004013181f, -0.131787f, 0.04478477f);
				weaponZoomRotation  = new Vector3 (0, -0, 0);
				break;
			case "Machinegun_01":
				weaponNormalPosition = new Vector3 (0.09437793f, -0.1424013f, 0.1787542f);
				weaponNormalRotation  = new Vector3 (0.09437793f, -0.1424013f, 0.1787542f);
				
				weaponZoomPosition = new Vector3 (0.0002363026f, -0.141147f, 0.1133175f);
				weaponZoomRotation  = new Vector3 (0, 0, 0);
				break;
			case "Revolver_01":
				weaponNormalPosition = new Vector3 (0.05848014f, -0.09698235f, 0.1509789f);
				weaponNormalRotation  = new Vector3 (0f, -1.65744f, 0);
				
				weaponZoomPosition = new Vector3 (0.000236094f, -0.08436269f, 0.09853195f);
				weaponZoomRotation  = new Vector3 (0.0711697f, 0, 0);
				break;              
			
		}
		setNormalWeaponPosition ();
	}
	
	private bool isTweenPositionEnabled;
	
	public void pause ()
	{
		// Read before disabling, or resume would always see false.
		isTweenPositionEnabled = tweenPositionSteps.enabled;
		tweenPositionSteps.enabled = false;
		tweenRotationSteps.enabled = false;
	}
	
	public void resume ()
	{
		// Resume restarts both step tweens from their beginning rather than continuing where pause
		// stopped them.
		if (isTweenPositionEnabled) {
			StartStepAnim ();
		}
	}
	
	public void StartStepAnim ()
	{
		tweenPositionSteps.ResetToBeginning ();
		tweenPositionSteps.PlayForward ();
		
		tweenRotationSteps.ResetToBeginning ();
		tweenRotationSteps.PlayForward ();
	}
	
	public void StopStepAnim ()
	{
		tweenPositionSteps.enabled = false;
		// Each tween is disabled so it stops driving its object, then that object is eased back to
		// zero local rotation over half a second.
		iTween.RotateTo (tweenPositionSteps.gameObject,
					iTween.Hash ("time", 0.5f, "rotation", Vector3.zero, "islocal", true));
			
		tweenRotationSteps.enabled = false;
		iTween.RotateTo (tweenRotationSteps.gameObject,
					iTween.Hash ("time", 0.5f, "rotation", Vector3.zero, "islocal", true));
	}
	
	public void switchAimType ()
	{
		isNormalAimType = !isNormalAimType;
		if (isNormalAimType) {
			setNormalWeaponPosition ();
		} else {
			setZoomedWeaponPosition ();
		}
	}
	
	private void setNormalWeaponPosition ()
	{
		setWeaponPosition (weaponNormalPosition, weaponNormalRotation);
	}
	
	private void setZoomedWeaponPosition ()
	{
		setWeaponPosition (weaponZoomPosition, weaponZoomRotation);
	}
	
	private void setWeaponPosition (Vector3 localPos, Vector3 localEulerAng)
	{
		// Stopping any running iTween on weaponParent keeps an earlier pose tween from fighting
		// this one; no time is passed, so iTween's default duration applies.
		iTween.Stop (weaponParent.gameObject);
		iTween.MoveTo (weaponParent.gameObject,
			iTween.Hash ("position", localPos, "islocal", true));
		
		iTween.RotateTo (weaponParent.gameObject,
			iTween.Hash ("rotation", localEulerAng, "islocal", true));
	}
	
	private void loadGun ()
	{
		WeaponBase gun = PlayerData.CreateWeapon (false);
		// Routes the weapon's shot and reload-end events back here, so every shot is resolved in
		// OnShoot.
		gun.OnShoot = OnShoot;
		gun.OnReloadEnd = OnReloadEnd;
		// Zero local position and rotation make the gun follow weaponParent exactly, so pose
		// tweens on the parent move the gun.
		gun.transform.parent = weaponParent;
		gun.transform.localPosition = Vector3.zero;
		gun.transform.localEulerAngles = Vector3.zero;

		Utilites.ChangeLayersRecursively (gun.transform, LayerMask.NameToLayer ("WeaponPart"));
		MonoBehaviourSingleton<GUIManager>.Instance.guiGame.btSwitchMode.gameObject
			.SetActive (MonoBehaviourSingleton<WeaponBase>.Instance.IsCanSwitchMode ());
	}
	
	public void OnReloadEnd ()
	{
		// StartReload drops a zoomed weapon to the normal pose without clearing the flag, so a
		// false flag here means the zoom pose should return.
		if (!isNormalAimType) {
			setZoomedWeaponPosition ();
		}
	}
	
	public void OnShoot ()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.onPlayerShoot ();
		MonoBehaviourSingleton<GameLogic>.Instance.setCountersToOneShot ();
		
		Vector3 point = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
		// A shotgun fires five rays and splits damage evenly: a Damage of 50 gives 10 per ray.
		int numRaycasts = 1;
		if (MonoBehaviourSingleton<GameLogic>.Instance.isShotGun ()) {
			numRaycasts = 5;
		}
		float damageBullets = MonoBehaviourSingleton<WeaponBase>.Instance.Damage / numRaycasts;
		for (int i = 0; i < numRaycasts; i++) {
			MonoBehaviourSingleton<GUIManager>.Instance.guiGame.aim.onShoot ();
			
			Vector3 calcPoint = point;
			float scatter = MonoBehaviourSingleton<GUIManager>.Instance.guiGame.aim.getScatter ();
			if (Utilites.isAutoDieTargets ()) {
				scatter = 0;
			}
			// Each axis gets its own offset within plus or minus scatter pixels, so the spread
			// fills a square around the centre.
			calcPoint.x += Random.Range (-scatter, scatter);
			calcPoint.y += Random.Range (-scatter, scatter);
			
			Ray ray = MonoBehaviourSingleton<GameLogic>.Instance.cameraMain.ScreenPointToRay (calcPoint);
			RaycastHit raycastHit;
			// Casts up to 1000 units against layer mask 1, which holds only layer 0, so colliders
			// on other layers such as WeaponPart are not hit.
			if (Physics.Raycast (ray, out raycastHit, 1000, 1)) {
				GameObject decal = addDecal (raycastHit);
						
				bool isTarget = false;
				// A hit counts as a target only when its collider carries TargetCollider; the
				// collider's parent then receives the decal and the per-ray damage, and the decal
				// is parented so it moves with the target.
				TargetCollider targetCollider = raycastHit.transform.GetComponent<TargetCollider> ();
				if (targetCollider != null) {
					TargetController targetController = raycastHit.transform.parent.GetComponent<TargetController> ();
					isTarget = true;
					decal.transform.parent = targetCollider.transform;
					targetController.addDecal (decal);
					targetController.hit (damageBullets, ray, targetCollider.isHostage);
				}

				addBulletParticles (raycastHit, isTarget);
			}
		}
	}
	
	private GameObject addDecal (RaycastHit raycastHit)
	{
		Vector3 hitPoint = raycastHit.point;
		GameObject decal = (GameObject)GameObject.Instantiate (MonoBehaviourSingleton<GameLogic>.Instance.prefabBulletDecal);
		if (MonoBehaviourSingleton<GameLogic>.Instance.isShotGun ()) {
			decal.transform.localScale *= 0.7f;  
		}
		// Lifting the decal 0.008 units along the normal keeps it from sinking into or flickering
		// against the surface; its forward then points into the surface.
		decal.transform.position = hitPoint + raycastHit.normal * 0.008f;
		
		decal.transform.rotation = Quaternion.LookRotation (raycastHit.normal * -1);
				
		return decal;
	}
	
	private void addBulletParticles (RaycastHit raycastHit, bool isTarget)
	{
		Vector3 hitPoint = raycastHit.point;
		GameObject particles = null;
		if (isTarget) {
			particles = (GameObject)GameObject.Instantiate (MonoBehaviourSingleton<GameLogic>.Instance.prefabBulletTargetParticles);
		} else {
			particles = (GameObject)GameObject.Instantiate (MonoBehaviourSingleton<GameLogic>.Instance.prefabBulletParticles);
		}
		particles.transform.position = hitPoint + raycastHit.normal * 0.008f;
		particles.transform.rotation = Quaternion.LookRotation (raycastHit.normal);

	}
	
	public void StartShoot ()
	{
		if (GameLogic.gameState == GameState.GAME) {
			MonoBehaviourSingleton<WeaponBase>.Instance.StartShoot ();
		}
	}
	
	public void StopShoot ()
	{
		MonoBehaviourSingleton<WeaponBase>.Instance.StopShoot ();
	}
	
	public void StartReload ()
	{
		// Only the pose changes; isNormalAimType stays false so OnReloadEnd knows to return to
		// zoom.
		if (!isNormalAimType) {
			setNormalWeaponPosition ();
		}
		MonoBehaviourSingleton<WeaponBase>.Instance.StartReload ();
	}  
	
	private bool isRotatePlayer;
	/// <summary>
	/// -1 means the drag follows the mouse; otherwise it holds the fingerId of the touch that began
	/// the drag.
	/// </summary>
	private int downFingerID;
	private float speedRotate = 8.5f;

	private Vector3 prevMousePos = new Vector3 ();
	public void startRotate ()
	{
		if (GameLogic.gameState == GameState.GAME || GameLogic.gameState == GameState.CHOOSE_TARGET 
			|| GameLogic.gameState == GameState.LEVEL_COMPLETE) {
				isRotatePlayer = true;
				prevMousePos = Input.mousePosition;
				// A touch index can change between frames while its fingerId does not, so the
				// fingerId is stored for tracking.
				if (UICamera.currentTouchID == -1) {
					downFingerID = -1;
				} else {
					downFingerID = Input.GetTouch (UICamera.currentTouchID).fingerId;
				}
		}
	}

	private void Start ()
	{
	}

	private void Update ()
	{
		// && binds tighter than ||, so the isRotatingToDirection check applies only to GAME;
		// CHOOSE_TARGET and LEVEL_COMPLETE always take input.
		if (GameLogic.gameState == GameState.GAME
			&& !MonoBehaviourSingleton<GameLogic>.Instance.playerMove.isRotatingToDirection
			|| GameLogic.gameState == GameState.CHOOSE_TARGET || GameLogic.gameState == GameState.LEVEL_COMPLETE) {
			if (MonoBehaviourSingleton<WeaponBase>.Instance != null &&
				MonoBehaviourSingleton<WeaponBase>.Instance.GetAmmo () == 0 &&
				!MonoBehaviourSingleton<WeaponBase>.Instance.IsReloading) {
				StartReload ();
			}
			
			updateRotationJoystick ();
			updateRotation ();
			updateWeaponRotation ();
		}
	}
	
	/// <summary>
	/// Look angles in degrees used only while the player walks, each held within ±30; PlayerMove
	/// zeroes them when a walk starts.
	/// </summary>
	public float AngleX;
	public float AngleY;
	
	private void updateRotationJoystick ()
	{
		float joySensitivity = 60;
		// Joystick X goes into the yaw slot and Y into pitch: full deflection at 0.02 s per frame
		// gives 60 × 0.02 = 1.2 degrees before sensitivity.
		float rotY = MonoBehaviourSingleton<GUIManager>.Instance.guiGame.joystick.getAxisX () * joySensitivity * Time.deltaTime;
		float rotX = MonoBehaviourSingleton<GUIManager>.Instance.guiGame.joystick.getAxisY () * joySensitivity * Time.deltaTime;
		if (PlayerData.IsInverseYAxis) {
			rotX *= -1;
		}
		rotatePlayer (new Vector3 (rotY, rotX, 0));
	}
	
	private void updateRotation ()
	{
		if (!isRotatePlayer) {
			return;
		}
		
		Vector3 angle = new Vector3 (0, 0, 0);

		if (downFingerID == -1) {
			angle = Input.mousePosition - prevMousePos;
			prevMousePos = Input.mousePosition;
		}
		// A touch contributes only in its Moved phase; otherwise angle stays zero this frame.
		if (downFingerID > -1) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch (i);
				if (t.fingerId == downFingerID) {
					if (t.phase == TouchPhase.Moved) {
						angle = t.deltaPosition;
					}
				}
			}
		}
		// Ten pixels at speedRotate 8.5 and 0.02 s give 1.7 degrees. The release checks run after
		// this, so the final movement still turns the view.
		angle *= speedRotate * Time.deltaTime;
		rotatePlayer (angle);

		if (downFingerID == -1 && Input.GetMouseButtonUp (0)) {
			isRotatePlayer = false;
		}
		if (downFingerID > -1) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch (i);
				if (t.fingerId == downFingerID) {
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
						isRotatePlayer = false;
					}
				}
			}
		}
	}

	private void rotatePlayer (Vector3 angle)
	{
		// Sensivity adds to a 0.5 base: 0.5 leaves the angle unchanged, 1.5 doubles it.
		float koef = 0.5f + PlayerData.Sensivity;
		angle *= koef;


		if (MonoBehaviourSingleton<PlayerMove>.Instance.isMoving) {
			AngleX = Mathf.Clamp (AngleX - angle.y, -30, 30f);
			AngleY = Mathf.Clamp (AngleY + angle.x, -30, 30f);

			containerRotationY.localEulerAngles = new Vector3 (0, AngleY, 0);
			containerRotationX.localEulerAngles = new Vector3 (AngleX, 0, 0);
			
		} else {
			if (limitRotationY < 360) {
				angle.x = Mathf.Clamp (angle.x, -limitRotationY, limitRotationY);
			}
			containerRotationY.Rotate (0, angle.x, 0);
		
			if(angle.y!=0) {
				float px=-angle.y;
				
				// eulerAngles.x comes back in 0..360; above 180 it is shifted to a signed pitch,
				// so 350 becomes -10.
				Vector3 angleXX=containerRotationX.eulerAngles;
				if(angleXX.x>180)angleXX.x-=360;
				float rx=angleXX.x+px;
							
				// Trims the step so pitch stops at the limit: at 85 with a step of 10, rx is 95
				// and px becomes 5.
				if(rx>limitRotationX) {
					px=limitRotationX-angleXX.x;
				} else if(rx<-limitRotationX) {
					px=-limitRotationX-angleXX.x;
				}
				
				containerRotationX.Rotate (px, 0, 0);
			}
		}
		
		// Sway tilts the weapon by twice the look delta, opposite in yaw, held within ±15 per axis
		// through Utilites.ClampAngle; updateWeaponRotation then pulls it back.
		if (isNormalAimType) {
			Vector3 eulerRotationAngle = weaponParent.localEulerAngles;
			eulerRotationAngle.y -= angle.x * 2;
			eulerRotationAngle.x += angle.y * 2;
			
			float xTiltMax = 15;
			float yTiltMax = 15;
			eulerRotationAngle.x = Utilites.ClampAngle (eulerRotationAngle.x, -xTiltMax, xTiltMax);
			eulerRotationAngle.y = Utilites.ClampAngle (eulerRotationAngle.y, -yTiltMax, yTiltMax);
					
			weaponParent.localEulerAngles = eulerRotationAngle;
		}
	}
	
	private void updateWeaponRotation ()
	{
		if (isNormalAimType) {
			Quaternion rotationAngle = weaponParent.localRotation;
			
			Quaternion selectRot = Quaternion.Euler (weaponNormalRotation);
			float angleNormal = Quaternion.Angle (rotationAngle, selectRot);

			if (angleNormal > 0) {
				// The step shrinks with the remaining angle, so the return slows near the pose: 10
				// degrees off at 0.02 s with a factor of 8 gives 1.6 degrees. The random factor
				// varies speed per frame, and RotateTowards does not overshoot.
				float step = angleNormal * Time.deltaTime * Random.Range (6.0f, 10.0f);
				weaponParent.localRotation = Quaternion.RotateTowards (weaponParent.localRotation, Quaternion.Euler (weaponNormalRotation), step);
			}
		}
	}
}

/*
 * Drives one shootable target from pop-up to removal. show() registers it with GameLogic, sets its
 * health, creates an NGUI marker and tilts the figure upright. Shots through hit() or the lifetime
 * countdown in Update() bring health to zero, and hide() tilts the figures down and reports to the
 * targets manager. The completion of the hide tween calls onHide(), which destroys the decals, the
 * marker and the target. While alive, Update() also swings movable targets back and forth and
 * keeps the marker, showing remaining health, on the target or pinned to a screen edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetController : MonoBehaviour
{
    public TargetType targetType;
    public bool isMovable = false;
    public bool isWithHostage = false;
    /// <summary>
    /// Ensures a hostage shot is reported to GameLogic only once per target.
    /// </summary>
    private bool isHostageKilled = false;
    
    public GameObject platform;
    public GameObject targetZombie;
    public GameObject targetHostage;
    public GameObject head;
    public float health { get; private set; }

    /// <summary>
    /// Seconds left before the target hides itself. show() resets this to 5, so setLongLifeTime
    /// only takes effect when called after show(), as TargetsManager does.
    /// </summary>
    private float lifeTime = 3f;

    /// <summary>
    /// Decals registered through addDecal; they are destroyed together with the target in onHide.
    /// </summary>
    private List<GameObject> decals = new List<GameObject>();

    public Transform markerPosition;
    private Transform marker;

    /// <summary>
    /// Movement state for movable targets. The direction and range come from the TargetPlace, the
    /// origin is captured in show(), and the sign of moveSpeed flips to reverse direction.
    /// </summary>
    private Vector3 moveDir = new Vector3();
    private float moveSpeed = 0.7f;
    private Vector3 originPosition = new Vector3();
    private float moveDistance;

    public void setLongLifeTime()
    {
        lifeTime = 7f;
    }

    /// <summary>
    /// Creates this target's own marker from GameLogic's prefab under the NGUI camera's parent and
    /// keeps it hidden until show() activates it. Only non-hostage targets add to
    /// GameLogic.enemyCount. The head object is left inactive except during isHeadHit.
    /// </summary>
    private void initialize()
    {
        marker = (Instantiate(MonoBehaviourSingleton<GameLogic>.Instance.prefabMarker) as GameObject).transform;
        marker.parent = MonoBehaviourSingleton<GameLogic>.Instance.cameraNGUI.transform.parent;
        marker.transform.localScale = new Vector3(1f, 1f, 1f);
        
        marker.gameObject.SetActive(false);
        if (targetType != TargetType.HOSTAEGE)
        {
            MonoBehaviourSingleton<GameLogic>.Instance.enemyCount += 1;
        }

        if (head != null)
        {
            head.gameObject.SetActive(false);
        }
    }
   
    public bool IsAlive
    {
        get
        {
            return health > 0;
        }
    }

    public void addDecal(GameObject decal)
    {
        decals.Add(decal);
    }

    public void show()
    {
        initialize();

        this.gameObject.SetActive(true);
        lifeTime = 5f;
        health = MonoBehaviourSingleton<GameLogic>.Instance.getTargetHealth(targetType);
        // The position must already be placed before show(), because this becomes the centre of
        // the movement swing.
        originPosition = this.transform.position;
        rotateTargetShow(targetZombie);
        marker.gameObject.SetActive(true);
        UpdateMarkerPosition();
        // The hostage figure appears only if isWithHostage was set before show().
        if (targetHostage != null)
        {
            targetHostage.gameObject.SetActive(isWithHostage);
            if (isWithHostage)
            {
                rotateTargetShow(targetHostage);
            }
        }

        MonoBehaviourSingleton<SoundManager>.Instance.play("Target Activate");
    }

    /// <summary>
    /// Starts the figure lying back at -90 degrees on local X and tweens it upright over one
    /// second.
    /// </summary>
    private void rotateTargetShow(GameObject go)
    {
        go.transform.localEulerAngles = new Vector3(-90f, 0, 0);
        iTween.RotateTo(go, iTween.Hash("rotation", Vector3.zero, "time", 1f, "islocal", true));
    }

    /// <summary>
    /// Lays the figures back over 0.5 s; whichever tween carries the oncomplete callback triggers
    /// onHide. Without a hostage, or with isHostageHide true (hostage shot or lifetime expired),
    /// zombie and hostage fall together. When the zombie is killed beside a hostage, the hostage
    /// falls 1.5 s later and its tween ends the target.
    /// </summary>
    public void hide(bool withDelay, bool isHostageHide)
    {
        float delay = withDelay ? 0.2f : 0f;
        marker.gameObject.SetActive(false);

        if (!isWithHostage)
        {
            iTween.RotateTo(targetZombie, iTween.Hash("delay", delay, "rotation", new Vector3(-90, 0, 0), "islocal", true, "time", 0.5f, "oncomplete", "onHide", "oncompletetarget", this.gameObject));
        }
        else
        {
            if (isHostageHide)
            {
                iTween.RotateTo(targetZombie, iTween.Hash("delay", delay, "rotation", new Vector3(-90, 0, 0), "islocal", true, "time", 0.5f, "oncomplete", "onHide", "oncompletetarget", this.gameObject));
                if (targetHostage != null)
                {
                    iTween.RotateTo(targetHostage, iTween.Hash("delay", delay, "rotation", new Vector3(-90, 0, 0), "islocal", true, "time", 0.5f));
                }
            }
            else
            {
                iTween.RotateTo(targetZombie, iTween.Hash("delay", delay, "rotation", new Vector3(-90, 0, 0), "islocal", true, "time", 0.5f));
                delay = 1.5f;
                iTween.RotateTo(targetHostage, iTween.Hash("delay", delay, "rotation", new Vector3(-90, 0, 0), "islocal", true, "time", 0.5f, "oncomplete", "onHide", "oncompletetarget", this.gameObject));
            }
        }

        // Targets under a parent with AutoTargetShow are not reported. All others notify the
        // manager at once, before the hide tween finishes.
        if (this.transform.parent == null || this.transform.parent.GetComponent<AutoTargetShow>() == null)
        {
            MonoBehaviourSingleton<GameLogic>.Instance.targetsManager.onTargetHide(this);
        }
    }

    /// <summary>
    /// Called by name as the iTween oncomplete. The marker is parented under the UI, not under this
    /// object, so it has to be destroyed separately.
    /// </summary>
    private void onHide()
    {
        removeDecals();
        this.gameObject.SetActive(false);
        Destroy(marker.gameObject);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// isHostage means the ray struck the hostage figure. The first such hit reports the hostage
    /// killed and, if the target is still alive, zeroes its health and hides it with no enemy-kill
    /// credit. Later hostage hits do nothing.
    /// </summary>
    public void hit(float damage, Ray ray, bool isHostage)
    {
        if (isHostage)
        {
            if (!isHostageKilled)
            {
                isHostageKilled = true;
                MonoBehaviourSingleton<GameLogic>.Instance.onHostageKilled();
                MonoBehaviourSingleton<SoundManager>.Instance.play("Sudden death");
                if (IsAlive)
                {
                    health = 0f;
                    hide(true, isHostage);
                }
            }
            return;
        }

        // Damage only lands while alive. A head hit forces health to 0 whatever the damage.
        // Example: health 3 and damage 1 to the head give 0 and onHeadShot, then onEnemyKill(true)
        // and a delayed hide.
        if (IsAlive)
        {
            health -= damage;
            MonoBehaviourSingleton<GameLogic>.Instance.onTargetHit();
            bool isHeadshot = isHeadHit(ray);
            if (isHeadshot)
            {
                health = 0f;
                MonoBehaviourSingleton<GameLogic>.Instance.onHeadShot();
            }

            if (health < 0f)
            {
                health = 0f;
            }
            if (!IsAlive)
            {
                if (!isHostage)
                {
                    MonoBehaviourSingleton<GameLogic>.Instance.onEnemyKill(isHeadshot, this);
                }
                hide(true, isHostage);
            }
        }
    }

    /// <summary>
    /// Collider.Raycast does not hit a collider on an inactive object, so the head is activated
    /// only for this 1000-unit check and then deactivated again.
    /// </summary>
    private bool isHeadHit(Ray ray)
    {
        if (head == null)
        {
            return false;
        }

        head.gameObject.SetActive(true);
        RaycastHit hit;
        bool isHit = head.collider.Raycast(ray, out hit, 1000f);
        head.gameObject.SetActive(false);

        return isHit;
    }

    private void removeDecals()
    {
        for (int i = 0; i < decals.Count; i++)
        {
            Destroy(decals[i]);
        }
        decals.Clear();
    }
    
	void Start ()
    {
        rotateTargetShow(targetZombie);
        if (targetHostage != null)
        {
            rotateTargetShow(targetHostage);
        }
	}
	
	/// <summary>
	/// Nothing runs outside the GAME state or after health reaches 0. When lifeTime runs out,
	/// hide(false, true) drops zombie and hostage together with no delay and no kill credit.
	/// </summary>
	void Update ()
    {
        if (GameLogic.gameState == GameState.GAME && IsAlive)
        {
            if (isMovable)
            {
                updateMove();
            }

            lifeTime -= Time.deltaTime;
            if (lifeTime <= 0f)
            {
                health = 0f;
                hide(false, true);
            }

            // The first child label of the marker shows health rounded up; for example, 2.3
            // displays as 3.
            marker.GetChild(0).GetComponent<UILabel>().text = Mathf.CeilToInt(health).ToString();
            UpdateMarkerPosition();
        }
	}

    /// <summary>
    /// The place's right axis gives the direction of travel, and its local X scale gives the
    /// maximum distance from the origin.
    /// </summary>
    public void initializeMoveParams(TargetPlace targetPlace)
    {
        isMovable = true;
        moveDir = targetPlace.transform.right;
        moveDistance = targetPlace.transform.localScale.x;
    }

    /// <summary>
    /// The target reverses once its distance from the origin exceeds moveDistance, so it swings on
    /// both sides of its start. Example: with moveDistance 2 at 0.7 units per second, it turns
    /// after about 2.9 s and passes back through the origin to the other side.
    /// </summary>
    private void updateMove()
    {
        Vector3 move = moveDir * moveSpeed * Time.deltaTime;
        transform.Translate(move, Space.World);

        float dist = (originPosition - transform.position).magnitude;
        if (dist > moveDistance)
        {
            moveSpeed *= -1f;
        }
    }
    
    private void UpdateMarkerPosition()
    {
        //Find the vector between the target and the camera.
        Camera mainCam = MonoBehaviourSingleton<GameLogic>.Instance.cameraMain;
        Vector3 toTarget = markerPosition.position - mainCam.transform.position;

        //Determine if the target is behind the camera by taking the dot product
        //between the camera's forward and the camera-to-target vectors.
        bool targetIsBehind = Vector3.Dot(
            mainCam.transform.forward, toTarget) < 0;

        //Convert the desired on-screen position into the local space
        //of the camera.
        Vector3 screenPosition =
            mainCam.transform.InverseTransformPoint(markerPosition.position);

        // Forces the point to at least half the camera distance in front of the camera while
        // keeping its sideways offset. A target behind the camera and to the left therefore still
        // maps to the left half of the viewport.
        screenPosition.z = Mathf.Max(screenPosition.z, toTarget.magnitude / 2);

        //Get the screen position of the target in normalized coordinates.
        Vector3 tempTargetWorldPosition = Camera.main.
            WorldToViewportPoint(mainCam.transform.TransformPoint(screenPosition));

        // Convert the viewport point to world coordinates of the UI camera.
        tempTargetWorldPosition = MonoBehaviourSingleton<GameLogic>.Instance.cameraNGUI.ViewportToWorldPoint(tempTargetWorldPosition);

        // The x range is inset by half the sprite width on each side, while the full height is
        // subtracted only at the top edge.
        float width = marker.GetComponent<UISprite>().width / 2f;
        float height = marker.GetComponent<UISprite>().height;
        Vector3 screenMaxCoords = MonoBehaviourSingleton<GameLogic>.Instance.cameraNGUI.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        //get local screen coord
        screenMaxCoords = UIRoot.list[0].transform.InverseTransformPoint(screenMaxCoords);
        tempTargetWorldPosition = UIRoot.list[0].transform.InverseTransformPoint(tempTargetWorldPosition);

        // Behind the camera, the marker snaps to the left or right edge on the side where the
        // target lies. In front of the camera, it is clamped inside the screen.
        if (targetIsBehind)
        {
            if (tempTargetWorldPosition.x >= 0)
            {
                tempTargetWorldPosition.x = screenMaxCoords.x - width;
            }
            else
            {
                tempTargetWorldPosition.x = -screenMaxCoords.x + width;
            }
        }
        else
        {
            //clamp
            tempTargetWorldPosition.x = Mathf.Clamp(tempTargetWorldPosition.x,
                                                    -screenMaxCoords.x + width, screenMaxCoords.x - width);
            
        }

        tempTargetWorldPosition.y = Mathf.Clamp(tempTargetWorldPosition.y,
                                                -screenMaxCoords.y, (screenMaxCoords.y - height));
        tempTargetWorldPosition.z = 0;

        marker.localPosition = tempTargetWorldPosition;

    }
}

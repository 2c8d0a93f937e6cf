/*
 * Runs the target waves for the current spot. initializeSpot builds a shuffled queue of place
 * indexes sized to the spot's target count and shows the first wave. Each wave takes the head of
 * the queue plus any queued places in the same group. Targets report back through onTargetHide.
 * Once the last live target starts hiding, the next wave begins after one second, or, if the queue
 * is empty, the player moves on or the level completes. Hostage-only targets and zombies with
 * hostages each need at least three waves since the previous one; the wave counter is not reset
 * between spots.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetsManager : MonoBehaviour
{
    public List<GameObject> prefTargets = new List<GameObject>();

    private int targetsCount = 0;
    private int showedTargetsCount = 0;

    private List<TargetPlace> targetsPlaces = new List<TargetPlace>();
    private List<int> placeShowOrder = new List<int>();
    private List<TargetController> currentTargets = new List<TargetController>();

    private int lastHostage = 0;
    private int lastWithHostage = 0;
    
    private void Awake()
    {
    }
    
    /// <summary>
    /// Finds the level child named Spot&lt;index&gt; Targets, for example Spot2 Targets. Its
    /// SpotTargets component gives the number of targets, and its TargetPlace children give the
    /// places.
    /// </summary>
    public void initializeSpot()
    {
        string spotHostageZombieObjectName = "Spot" + MonoBehaviourSingleton<GameLogic>.Instance.currentSpotIndex + " Targets";

        Transform targetLocationsRoot = null;
        for (int j = 0; j < MonoBehaviourSingleton<GameLogic>.Instance.currentLevel.transform.childCount; j++)
        {
            Transform child = MonoBehaviourSingleton<GameLogic>.Instance.currentLevel.transform.GetChild(j);
            if (child.name == spotHostageZombieObjectName)
            {
                targetLocationsRoot = child;
                break;
            }
        }

        targetsCount = targetLocationsRoot.GetComponent<SpotTargets>().targetsCount;
        targetsPlaces.Clear();
        placeShowOrder.Clear();
        currentTargets.Clear();
        for (int i = 0; i < targetLocationsRoot.childCount; i++)
        {
            Transform tr = targetLocationsRoot.GetChild(i);
            TargetPlace tp = tr.GetComponent<TargetPlace>();
            if (tp != null)
            {
                targetsPlaces.Add(tp);
            }
        }

        // Cycles through the places, so 5 targets over 3 places give 0,1,2,0,1.
        int placesCount = targetsPlaces.Count;
        for (int i = 0; i < targetsCount; i++)
        {
            if (i < placesCount)
            {
                placeShowOrder.Add(i);
            }
            else
            {
                placeShowOrder.Add(i % placesCount);
            }
        }

        // Makes one random swap attempt per entry. A swap is rejected when the values are equal or
        // when either value would end up next to an equal neighbour, so adjacent entries are never
        // swapped. With at least two places, the initial cycle has no equal neighbours and every
        // accepted swap keeps it that way.
        for (int i = 0; i < placeShowOrder.Count; i++)
        {
            int index1 = Random.Range(0, placeShowOrder.Count);
            int index2 = Random.Range(0, placeShowOrder.Count);

            if (index1 != index2)
            {
                int value1 = placeShowOrder[index1];
                int value2 = placeShowOrder[index2];

                int value1Prev = index1 <= 0 ? -1 : placeShowOrder[index1-1];
                int value1Next = index1+1 >= placeShowOrder.Count ? -1 : placeShowOrder[index1+1];

                int value2Prev = index2 <= 0 ? -1 : placeShowOrder[index2 -1];
                int value2Next = index2 + 1 >= placeShowOrder.Count ? -1 : placeShowOrder[index2 + 1];

                if (value1 != value2 && value1Prev != value2 && value1Next != value2
                    && value2Prev != value1 && value2Next != value1)
                {
                    placeShowOrder[index1] = value2;
                    placeShowOrder[index2] = value1;
                }
            }
        }

        activateTarget();
    }

    /// <summary>
    /// Shows one wave. It takes the head place, plus, when that place has a nonzero groupIndex,
    /// every other queued place in the group, which is pulled out of the queue. A hostage-only
    /// target is considered only for single-place waves, and waves of three or more get the
    /// seven-second lifetime.
    /// </summary>
    private void activateTarget()
    {
        showedTargetsCount += 1;

        List<int> groupIndexes = new List<int>();
        groupIndexes.Add(placeShowOrder[0]);
        int groupIndex = targetsPlaces[placeShowOrder[0]].groupIndex;

        if (groupIndex > 0)
        {
            getTargetShowOrderByGroup(groupIndex, ref groupIndexes);
        }

        bool isHostage = false;
        if (groupIndexes.Count == 1)
        {
            isHostage = MonoBehaviourSingleton<GameLogic>.Instance.hostageAvailable() && (showedTargetsCount - lastHostage) >= 3;
            if (isHostage)
            {
                lastHostage = showedTargetsCount;
            }
        }

        for (int i = 0; i < groupIndexes.Count; i++)
        {
            TargetController tc = addTarget(targetsPlaces[groupIndexes[i]], isHostage);
            if (groupIndexes.Count >= 3)
            {
                tc.setLongLifeTime();
            }
        }

        // The head entry is still first here, because the group lookup never removes a value
        // already in groupIndexes.
        placeShowOrder.RemoveAt(0);

        // Places repeat in the queue, so clearing their group after first use makes them appear
        // singly on later passes.
        if (groupIndex > 0)
        {
            for (int i = 0; i < targetsPlaces.Count; i++)
            {
                if (targetsPlaces[i].groupIndex == groupIndex)
                {
                    targetsPlaces[i].groupIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift entries still to be visited. A place index
    /// already in result is neither added nor removed, so its later duplicates stay queued.
    /// </summary>
    private void getTargetShowOrderByGroup(int groupIndex, ref List<int> result)
    {
        for (int i = placeShowOrder.Count - 1; i >= 0; i--)
        {
            TargetPlace tp = targetsPlaces[placeShowOrder[i]];
            if (tp.groupIndex == groupIndex && result.IndexOf(placeShowOrder[i]) == -1)
            {
                result.Add(placeShowOrder[i]);
                placeShowOrder.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The position is set before show(), which records it as the movement origin. Movable targets
    /// copy the place's rotation. Fixed targets with rotateToPlayer turn toward the player on the
    /// horizontal plane; zeroing y keeps them upright.
    /// </summary>
    private TargetController addTarget(TargetPlace targetPlace, bool isHostage)
    {
        GameObject targetGO = getTarget(isHostage);
        TargetController tc = targetGO.GetComponent<TargetController>();
        currentTargets.Add(tc);

        targetGO.transform.position = targetPlace.transform.position;
        if (targetPlace.isMovable)
        {
            tc.initializeMoveParams(targetPlace);
        }
        
        if (!targetPlace.isMovable)
        {
            if (targetPlace.rotateToPlayer)
            {
                Vector3 targetGOPos = targetGO.transform.position;
                Vector3 playerPos = MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.transform.position;
                Vector3 lookAtDir = new Vector3(playerPos.x - targetGOPos.x, 0f, playerPos.z - targetGOPos.z).normalized;
                targetGO.transform.rotation = Quaternion.LookRotation(lookAtDir);
            }
        }
        else
        {
            targetGO.transform.rotation = targetPlace.transform.rotation;
        }
        
        // Only ungrouped places can get a hostage. Once one target in a wave sets lastWithHostage,
        // the gap for the rest of the wave is 0, so at most one target per wave gets a hostage.
        bool needWithHostage = targetPlace.groupIndex == 0 && !targetPlace.forceWithoutHostage && !isHostage
                                && MonoBehaviourSingleton<GameLogic>.Instance.hostageWithZombieAvailable()
                                && (showedTargetsCount - lastWithHostage) >= 3;

        if (needWithHostage)
        {
            lastWithHostage = showedTargetsCount;
        }

        tc.isWithHostage = needWithHostage;

        tc.show();

        return tc;
    }

    /// <summary>
    /// Index 0 is used for hostage targets. Zombies pick from 1 to getTargetTypeCount() inclusive
    /// because the integer Random.Range excludes its max; a count of 3 picks 1, 2 or 3.
    /// </summary>
    private GameObject getTarget(bool isHostage)
    {
        int index = 0;
        if (!isHostage)
        {
            int targetTypeCount = MonoBehaviourSingleton<GameLogic>.Instance.getTargetTypeCount();
            index = Random.Range(1, targetTypeCount + 1);
        }
        return Instantiate(prefTargets[index]) as GameObject;
    }

    /// <summary>
    /// Called as soon as a target starts hiding. Only the last target of a wave leads to anything
    /// further.
    /// </summary>
    public void onTargetHide(TargetController target)
    {
        currentTargets.Remove(target);

        if (currentTargets.Count > 0)
        {
            return;
        }

        if (placeShowOrder.Count == 0)
        {
            bool isNextSpot = MonoBehaviourSingleton<GameLogic>.Instance.playerMove.moveNext();
            if (!isNextSpot)
            {
                MonoBehaviourSingleton<GameLogic>.Instance.onLevelComplete();
            }
            return;
        }
        // A zero-time MoveTo with a one-second delay acts as a timer: its oncomplete calls
        // activateTarget by name. It also moves this object to the world origin.
        iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "oncomplete", "activateTarget", "delay", 1f, "time", 0f));
    }
}

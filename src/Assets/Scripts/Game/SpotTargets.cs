/*
 * Component that holds a public targetsCount value and has no logic.
 */
using UnityEngine;
public class SpotTargets : MonoBehaviour {

	public int targetsCount;
}

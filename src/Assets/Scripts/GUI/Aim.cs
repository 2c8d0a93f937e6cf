/*
 * Tracks crosshair spread: initialize sets the resting spread from the WeaponBase singleton's
 * Precision (0.6 gives 0.4 × 50 = 20), each shot adds shotScatter, and getScatter decays it back
 * at restoreSpeed per second, e.g. 4 after 0.1 s.
 */
using UnityEngine;

public class Aim : MonoBehaviour
{
	public float maxScatter = 50f;
	public float shotScatter = 8f;
	public float restoreSpeed = 40f;

	private float baseScatter;
	private float scatter;
	private float lastTime;

	public void initialize()
	{
		baseScatter = Mathf.Clamp01(1 - MonoBehaviourSingleton<WeaponBase>.Instance.Precision) * maxScatter;
		scatter = baseScatter;
		lastTime = Time.time;
	}

	public void onShoot()
	{
		scatter = getScatter() + shotScatter;
	}

	public float getScatter()
	{
		scatter = Mathf.MoveTowards(scatter, baseScatter, restoreSpeed * (Time.time - lastTime));
		lastTime = Time.time;
		return scatter;
	}
}

/*
 * A base panel whose show and hide just switch its GameObject on and off.
 */
using UnityEngine;

public class GUIBase : MonoBehaviour
{
	public virtual void show()
	{
		gameObject.SetActive(true);
	}

	public virtual void hide()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Instance finds a T in the scene while none is held and keeps it; Cache instead keeps the last of
 * all T objects found.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance = null;

	public static T Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}

			return _instance;
		}
	}

	public static void Cache()
	{
		Object[] _objects = FindObjectsOfType(typeof(T));
		if(_objects.Length > 0)
		{
			_instance = (T)_objects[_objects.Length - 1];
		}
	}
}

/*
 * On start, keeps this object across scene loads and loads the Main scene.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        Application.LoadLevel("Main");
    }
}

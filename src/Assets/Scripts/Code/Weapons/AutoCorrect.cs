/*
 * Calls Utilites.ChangeLayersRecursively on its own transform with 0 when the object wakes.
 */
using UnityEngine;

public class AutoCorrect : MonoBehaviour
{
    public void Awake()
    {
        Utilites.ChangeLayersRecursively(transform, 0);
    }
}

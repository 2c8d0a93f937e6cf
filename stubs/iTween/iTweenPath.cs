// Stand-in for iTween's iTweenPath (iTween): a named list of path nodes placed in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();
}

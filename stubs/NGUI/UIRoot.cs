// Stand-in for NGUI's UIRoot (NGUI): the top of a UI hierarchy; the enabled roots are listed.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private void OnEnable()
    {
        list.RemoveAll(root => root == null);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

using System.Collections.Generic;
using UnityEngine;

public class ValriroUtil
{
    /// <summary>
    /// The parent's active children, in child order.
    /// </summary>
    public static List<GameObject> Listchild(GameObject parent)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).gameObject.activeSelf)
            {
                list.Add(parent.transform.GetChild(i).gameObject);
            }
        }
        return list;
    }

    /// <summary>
    /// How many of the parent's active children have this name.
    /// </summary>
    public static int Listchild(GameObject parent, string name)
    {
        return Listchild(parent).FindAll(child => child.name.Equals(name)).Count;
    }
}

using System.Collections.Generic;
using UnityEngine;

public class FindChildHelper : MonoBehaviour
{
    List<Transform> childList = new List<Transform>();
    /// <summary>
    /// Depth-first: a child's descendants are added before the child itself.
    /// </summary>
    void Loop(Transform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).childCount > 0 ) 
            {
                Loop(tf.GetChild(i));
            }
            childList.Add(tf.GetChild(i));
        }
    }

    /// <summary>
    /// Returns every descendant of parent, not only the direct children; parent itself is not included.
    /// </summary>
    public Transform[] FindChild(Transform parent)
    {
        childList.Clear();
        Loop(parent);
        return childList.ToArray();
    }


}

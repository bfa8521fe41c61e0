using System.Collections.Generic;
using UnityEngine;

public class FindChildHelper : MonoBehaviour
{
    List<Transform> chilList = new List<Transform>();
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
            chilList.Add(tf.GetChild(i));
        }
    }

    /// <summary>
    /// Returns every descendant of x, not only the direct children; x itself is not included.
    /// </summary>
    public Transform[] FindChild(Transform x)
    {
        chilList.Clear();
        Loop(x);
        return chilList.ToArray();
    }


}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// At Start hands the positions of SplineRoot's children, in name order (pt01, pt02, ...), to the
/// SplineInterpolator on this object, adding one where there is none.
/// </summary>
public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;

    void Start()
    {
        List<Transform> nodes = new List<Transform>();
        for (int i = 0; i < SplineRoot.transform.childCount; i++)
        {
            nodes.Add(SplineRoot.transform.GetChild(i));
        }
        nodes.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        SplineInterpolator interpolator = GetComponent<SplineInterpolator>();
        if (interpolator == null)
        {
            interpolator = gameObject.AddComponent<SplineInterpolator>();
        }
        interpolator.points = new Vector3[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            interpolator.points[i] = nodes[i].position;
        }
    }
}

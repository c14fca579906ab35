using UnityEngine;

/// <summary>
/// The gaze reticle: size scales its object.
/// </summary>
public class Reticle : MonoBehaviour
{
    public float size = 1;

    void LateUpdate()
    {
        transform.localScale = new Vector3(size, size, size);
    }
}

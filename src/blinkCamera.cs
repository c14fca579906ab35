using UnityEngine;

/// <summary>
/// The eyelids: a black cover just in front of the camera. close(time) takes it from clear to
/// opaque over time seconds, open(time) from opaque back to clear.
/// </summary>
public class blinkCamera : MonoBehaviour
{
    private Material cover;
    private float from;
    private float to;
    private float duration = 1;
    private float elapsed;

    void Awake()
    {
        cover = makeCover(transform, 0.35f);
    }

    public void close(float time)
    {
        blink(0, 1, time);
    }

    public void open(float time)
    {
        blink(1, 0, time);
    }

    void blink(float startAlpha, float endAlpha, float time)
    {
        from = startAlpha;
        to = endAlpha;
        duration = time;
        elapsed = 0;
    }

    void LateUpdate()
    {
        elapsed += Time.deltaTime;
        Color c = cover.color;
        c.a = Mathf.Lerp(from, to, elapsed / duration);
        cover.color = c;
    }

    /// <summary>
    /// A clear black plane facing the eye at that distance, without a collider so that raycasts
    /// from the camera pass through it. Its material's alpha is the cover's opacity.
    /// </summary>
    public static Material makeCover(Transform eye, float distance)
    {
        GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        DestroyImmediate(plane.GetComponent<Collider>());
        plane.transform.parent = eye;
        plane.transform.localPosition = new Vector3(0, 0, distance);
        plane.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        plane.transform.localScale = new Vector3(0.1f, 1, 0.1f);
        Material material = plane.GetComponent<Renderer>().material;
        material.color = new Color(0, 0, 0, 0);
        return material;
    }
}

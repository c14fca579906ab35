using UnityEngine;

/// <summary>
/// A veil over the view, drawn as blinkCamera draws its cover, whose opacity follows intensity.
/// </summary>
public class IslandOverlay : MonoBehaviour
{
    public float intensity = 1;
    private Material veil;

    void Awake()
    {
        // Just behind the eyelids, so a fade still covers it.
        veil = blinkCamera.makeCover(transform, 0.4f);
    }

    void LateUpdate()
    {
        Color c = veil.color;
        c.a = intensity;
        veil.color = c;
    }
}

using UnityEngine;

/// <summary>
/// Each frame hands xRay to its renderers' materials as the shader float "_xRay", as SimpleFresnel
/// hands on fresnelFactor. MainMaleGaze raises xRay while the gaze is on this person.
/// </summary>
public class ElevatorPerson : MonoBehaviour
{
    public float xRay;
    private Component[] renderers;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    void Update()
    {
        foreach (Renderer r in renderers)
        {
            r.material.SetFloat("_xRay", xRay);
        }
    }
}

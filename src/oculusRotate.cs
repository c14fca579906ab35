using UnityEngine;
using UnityEngine.SceneManagement;

public class oculusRotate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 20 degrees per second about local Y, whatever the frame rate.
        transform.Rotate(0, 20 * Time.deltaTime, 0);
    }
}

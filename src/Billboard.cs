using UnityEngine;

/// <summary>
/// A billboard beside the road. It starts closed; open() runs its logo cycle and plays its sound,
/// close() stops both. mainAdLand opens it while the player passes.
/// </summary>
public class Billboard : MonoBehaviour
{
    public bool isOpen;
    public AudioSource audioSource;
    public logoCycle logoScript;

    void Start()
    {
        close();
    }

    public void open()
    {
        isOpen = true;
        logoScript.enabled = true;
        audioSource.Play();
    }

    public void close()
    {
        isOpen = false;
        logoScript.enabled = false;
        audioSource.Stop();
    }
}

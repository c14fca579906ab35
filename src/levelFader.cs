using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the scene in and out through the Main Camera's eyelids (a blinkCamera, added where the
/// scene has none), with AudioListener.volume, and at the end of a fade-out loads the next scene.
/// </summary>
public class levelFader : MonoBehaviour
{
    private blinkCamera eyelids;
    private AsyncOperation preloaded;
    private string preloadedScene;
    private string nextScene;
    private bool fadingOut;
    private float fadeTime;
    private float counter;
    private float volume;

    void Awake()
    {
        eyelids = Camera.main.GetComponent<blinkCamera>();
        if (eyelids == null)
        {
            eyelids = Camera.main.gameObject.AddComponent<blinkCamera>();
        }
    }

    /// <summary>
    /// Starts loading the scene, holding its activation back until a fade-out to it ends.
    /// </summary>
    public void preload(string scene)
    {
        preloadedScene = scene;
        preloaded = SceneManager.LoadSceneAsync(scene);
        preloaded.allowSceneActivation = false;
    }

    public void fadeIn(float time, float volume)
    {
        fade(time, volume, false);
        eyelids.open(time);
    }

    public void fadeOut(float time, string scene)
    {
        fade(time, AudioListener.volume, true);
        nextScene = scene;
        eyelids.close(time);
    }

    void fade(float time, float volume, bool outwards)
    {
        fadeTime = counter = time;
        this.volume = volume;
        fadingOut = outwards;
    }

    void Update()
    {
        if (counter <= 0)
        {
            return;
        }
        counter -= Time.deltaTime;
        // Runs from 1 to 0 over the fade.
        float left = Mathf.Clamp01(counter / fadeTime);
        AudioListener.volume = volume * (fadingOut ? left : 1 - left);
        if (fadingOut && counter <= 0)
        {
            if (nextScene == preloadedScene)
            {
                preloaded.allowSceneActivation = true;
            }
            else
            {
                SceneManager.LoadScene(nextScene);
            }
        }
    }
}

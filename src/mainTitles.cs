/*
 * Plays the title card sequence as a timed state machine on phase. After a 4-second wait, "title"
 * alternates each string, shown for textTime with a sound, with a blank gap of blackTime. After
 * the last string comes "black", then "stay" shows the credit, "fade" crossfades it to black, and
 * finally the "ocean" scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainTitles : MonoBehaviour
{
    public Text titleField;
    public Text credit;
    public string[] titleStrings;
    public float counter;
    public int index;
    public bool black;
    public float blackTime = 0.3f; // TIME BLACK
    public float textTime = 0.1f; // TIME FLASH
    public string phase = "title";

    void Start()
    {
        counter = 4;
        index = 0;
        titleField.text = string.Empty;
        black = false;
        credit.enabled = false;
    }

    void Update()
    {
        counter -= Time.deltaTime;
        if (phase == "title")
        {
            if (counter < 0)
            {
                // black true means the field is blank now, so the next string goes up and black
                // flips to false.
                if (black) // IF BLACK
                {
                    titleField.text = titleStrings[index]; // WRITE NEXT TITLE
                    counter = textTime;
                    index++;
                    GetComponent<AudioSource>().Play();
                }
                else // IF TITLE STRING FLASH OFF
                {
                    titleField.text = string.Empty; // SET BLACK
                    counter = blackTime;
                    // After the last string's flash ends, the usual blank gap is replaced by the
                    // 4-second "black" phase.
                    if (index >= titleStrings.Length) // IF LAST TITLE
                    {
                        index = 0;
                        phase = "black";
                        counter = 4;
                    }
                }
                black = !black;
            }
        }
        else if (phase == "black")
        {
            if (counter < 0)
            {
                credit.enabled = true;
                phase = "stay";
                counter = 4;
            }
        }
        else if (phase == "stay")
        {
            if (counter < 0)
            {
                credit.enabled = true;
                phase = "fade";
                counter = 3;
                // Fades the credit to black over 1 second, ignoring time scale; "fade" then waits
                // 3 seconds before loading.
                credit.CrossFadeColor(Color.black, 1, false, true);
            }
        }
        else if (phase == "fade")
        {
            if (counter < 0)
            {
                Debug.Log("DONE");
                SceneManager.LoadScene("ocean");
            }
        }
    }
}

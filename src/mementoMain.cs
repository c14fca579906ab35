using UnityEngine;

public class mementoMain : MonoBehaviour
{

    public GameObject character;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Every left click calls die on the character's Prisoner component.
        if (Input.GetMouseButtonDown(0))
        {
            character.GetComponent<Prisoner>().die();
        }
    }
}

using UnityEngine;

/// <summary>
/// A prisoner in a cell of the panopticon. state ("obedient" or "disobedient") is both the
/// Animator state it plays and the prefix of the cell's pose slots. MainPanopticon counts exposure
/// up against MAX_EXPOSURE while it is watched; die() plays its death.
/// </summary>
public class Prisoner : MonoBehaviour
{
    public GameObject cell;
    public string state;
    public bool disobedient;
    public bool dead;
    public Animator anim;
    public Renderer mesh;
    public float exposure;
    public float MAX_EXPOSURE = 2;

    void Awake()
    {
        anim = GetComponent<Animator>();
        mesh = GetComponentsInChildren<Renderer>()[0];
    }

    public void makeDisobedient(bool d)
    {
        disobedient = d;
        state = d ? "disobedient" : "obedient";
        anim.Play(state, -1, 0);
    }

    public void stopAnimation()
    {
        anim.speed = 0;
    }

    public void resumeAnimation()
    {
        anim.speed = 1;
    }

    public void die()
    {
        dead = true;
        anim.speed = 1;
        anim.Play("death", -1, 0);
    }
}

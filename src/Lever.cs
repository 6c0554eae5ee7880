using UnityEngine;

public class Lever : MonoBehaviour, Interactable
{
    public bool up;
    // The position the lever must stand in; LeverManager compares the two.
    public bool wantedUp;

    private bool highlighted = false;

    public void DeHighlight()
    {
        if (highlighted)
        {
            highlighted = false;
            Color col = GetComponent<Renderer>().material.color;
            col.r *= 0.8f;
            col.g *= 0.8f;
            col.b *= 0.8f;
            GetComponent<Renderer>().material.color = col;
        }
    }

    public void Highlight()
    {
        if (!highlighted)
        {
            Color col = GetComponent<Renderer>().material.color;
            col.r = col.r * 1.25f;
            col.g = col.g * 1.25f;
            col.b = col.b * 1.25f;
            GetComponent<Renderer>().material.color = col;
            highlighted = true;
        }
    }

    public bool IsReadyToInteract()
    {
        return true;
    }

    public void Use()
    {
        up = !up;
        GetComponent<Animator>().SetTrigger("Press");
    }

    public bool InWantedPosition()
    {
        return up == wantedUp;
    }
}

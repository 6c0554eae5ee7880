/*
 * A highlightable object whose Use does nothing and which is always ready.
 */
using UnityEngine;

public class Target : MonoBehaviour, Interactable
{
    private bool readyToUse = true;
    private bool highlighted;

    public void DeHighlight()
    {
        // Unlike Highlight, this step has no guard, so every call darkens the color by 0.8 whether
        // or not it was brightened.
        highlighted = false;
        var Color = GetComponent<Renderer>().material.color;
        Color.r *= 0.8f;
        Color.g *= 0.8f;
        Color.b *= 0.8f;
        GetComponent<Renderer>().material.color = Color;
        print("De");
    }

    public void Highlight()
    {
        if(highlighted == false)
        {
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 1.25f;
            Color.g *= 1.25f;
            Color.b *= 1.25f;
            GetComponent<Renderer>().material.color = Color;
            highlighted = true;
            print("High");
        }
    }

    public void Use()
    {
    }

    public bool IsReadyToInteract()
    {
        // readyToUse is never changed, so this always returns true.
        return readyToUse;
    }
}

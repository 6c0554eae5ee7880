/*
 * Marks this box as the pending start of a key binding and removes the line already drawn from it.
 * MovementBoxInteractableRight then draws the new pairing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementBoxInteractableLeft : MonoBehaviour, Interactable
{
    public CharacterController characterController;
    /// <summary>
    /// MovementBoxInteractableRight reads this value: "up", "down", "left" or "right" picks the
    /// movement key, and any other value binds nothing.
    /// </summary>
    public string direction;

    private bool readyToUse = true;
    private bool highlighted;

    public void DeHighlight()
    {
        if (highlighted == true)
        {
            highlighted = false;
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 0.8f;
            Color.g *= 0.8f;
            Color.b *= 0.8f;
            GetComponent<Renderer>().material.color = Color;
        }
    }

    public void Highlight()
    {
        if (highlighted == false)
        {
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 1.25f;
            Color.g *= 1.25f;
            Color.b *= 1.25f;
            GetComponent<Renderer>().material.color = Color;
            highlighted = true;
        }
    }

    public void Use()
    {
        characterController.SetLastUsedMovementBoxInteractableLeft(this);
        List<LineRenderer> lines = characterController.GetMovementBoxLines();
        foreach (LineRenderer line in lines)
        {
            // Unity's Vector3 == compares approximately, so a line whose start was set from this
            // box's first child matches here.
            if (line.GetPosition(0) == transform.GetChild(0).transform.position)
            {
                Destroy(line);
                lines.Remove(line);
                // Leaving the loop right after Remove avoids stepping a foreach over a List that
                // was just modified, which would throw.
                break;
            }
        }
    }

    public bool IsReadyToInteract()
    {
        // readyToUse is never changed, so this box is always usable.
        return readyToUse;
    }
}

/*
 * An interactable button that, when used, fires the parent Animator's Press trigger and, one
 * second later, shows the bluescreen object and freezes the player by clearing its movement flag
 * and setting its end flag, after which Escape quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BadEnding : MonoBehaviour, Interactable
{
    public CharacterController characterController;

    private bool readyToUse = true;

    private bool highlighted = false;

    private bool gearsTurning = true;

    public GameObject bluescreen;

    public void DeHighlight()
    {
        // Dimming by 0.8 undoes a brightening by 1.25 (1.25 × 0.8 = 1), and the highlighted flag
        // stops either step from being applied twice in a row, so the colour returns to its
        // starting value.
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
        // This always reports ready, so every click starts another end coroutine and sets the
        // trigger again.
        return true;
    }

    public void Use()
    {
        StartCoroutine(end());
        transform.parent.GetComponent<Animator>().SetTrigger("Press");
    }
    IEnumerator end()
    {
        // The one-second wait lets the press animation run before the screen changes.
        yield return new WaitForSeconds(1f);
        bluescreen.SetActive(true);
        characterController.characterMovementEnabled = false;
        characterController.end = true;
    }
}

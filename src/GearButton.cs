/*
 * A press button for the gear puzzle. Each use fires the parent's Press trigger and plays its
 * AudioSource. When the player's correct-gear count is at least 9, it first starts the gears
 * turning, marks them really done and switches the clip to nextClip.
 */
using UnityEngine;

public class GearButton : MonoBehaviour, Interactable
{
    public CharacterController characterController;
    private bool readyToUse = true;

    private bool highlighted = false;

    private bool gearsTurning = true;

    public AudioClip nextClip;
    private AudioSource audioSource;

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
        print("Used GearButton");
        transform.parent.GetComponent<Animator>().SetTrigger("Press");
        // Once this branch has run, turning gears make every GearHolder refuse use, so the count
        // cannot drop and later presses replay nextClip.
        if (characterController.CheckGearsDone())
        {
                characterController.setGearsTurning(true);
                characterController.setGearsReallyDone();
            audioSource.clip = nextClip;
            audioSource.Play();
        }
        else
        {
            audioSource.Play();
        }
    }

    public void Start()
    {
        // The AudioSource is looked up here, so Use relies on Start having run.
        audioSource = GetComponent<AudioSource>();
    }
}

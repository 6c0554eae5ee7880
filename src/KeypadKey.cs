/*
 * A keypad key that appends its add string to GameManager.code, shows the result on textCode and
 * plays its sound.
 */
using TMPro;
using UnityEngine;

public class KeypadKey : MonoBehaviour, Interactable
{
    public GameManager gm;
    private AudioSource audioSource;

    public string add;

    private bool readyToUse = true;

    public void DeHighlight()
    {
    }

    public void Highlight()
    {
    }

    public bool IsReadyToInteract()
    {
        return true;
    }

    public void Use()
    {
        // A shown placeholder or ERR is cleared before typing. Length 4 blocks further input, so
        // with one-character keys at most four are entered.
        if (gm.code == "- - - -" || gm.code == "ERR")
            gm.code = "";
        if (gm.code.Length == 4)
            return;
        gm.code += add;
        gm.textCode.text = gm.code;
        audioSource.Play();
    }
    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
}

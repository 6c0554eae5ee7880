using UnityEngine;

public class KeypadEnter : MonoBehaviour, Interactable
{
    public GameManager gm;
    private AudioSource audioSource;

    public string correctCode;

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
        // The right code sets codeOk, which starts GameManager's win sequence. A wrong one shows
        // "ERR", which the next KeypadKey press clears.
        if (gm.code == correctCode)
            gm.codeOk = true;
        else
            gm.code = "ERR";
        gm.textCode.text = gm.code;
        audioSource.Play();
    }

    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
}

/*
 * Plays a one-time lid sequence that needs the loading bar in hand, then sends the bar to the
 * on-screen UI. Use starts the bar's ping-pong animation and a coroutine. The coroutine times the
 * lid opening, freezes the lid open, stops the bar and calls LoadingBarController.IntoUi.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LidRemoval : MonoBehaviour, Interactable
{
    private bool alreadyUsed;
    public CharacterController cc;
    private bool highlighted;
    private Transform oldBarParent;

    public Animator lid;
    public Animation bar;
    public LoadingBarController barController;

    public void DeHighlight()
    {
        if (highlighted == true)
        {
            highlighted = false;
            // Highlight scales each channel by 1.25 and this scales by 0.8, which cancel out: 0.6
            // becomes 0.75 and then 0.6 again.
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 0.8f;
            Color.g *= 0.8f;
            Color.b *= 0.8f;
            GetComponent<Renderer>().material.color = Color;
            print("De");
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
            print("High");
        }
    }

    public void Use()
    {
        alreadyUsed = true;
        // Saves the bar's current parent, then moves the bar under the lid's parent so its
        // transform is now relative to that object.
        oldBarParent = bar.transform.parent;
        bar.transform.SetParent(lid.transform.parent);
        bar.wrapMode = WrapMode.PingPong;
        bar.Play();
        StartCoroutine(Launch());
    }

    private IEnumerator Launch()
    {
        yield return new WaitForSeconds(4.2f);
        lid.SetTrigger("Go");
        yield return new WaitForSeconds(1f);
        // Jumping to normalized time 1 of the Move state and then setting speed to 0 holds the lid
        // in its final pose.
        lid.Play("Move",0,1f);
        lid.speed = 0;
        bar.Stop();
        barController.IntoUi();
    }

    public bool IsReadyToInteract()
    {
        // Usable once, and only after the loading bar's pick-up glide has set cc.hasBar.
        return alreadyUsed == false && cc.hasBar;
    }
}

/*
 * Drives the loading bar in three ways: it smooths a progress value into an Animator float,
 * jitters the bars in glitch mode, and glides the bar's parent into a camera-relative pose. Use
 * and IntoUi both reparent that parent under cc.camera and start the glide. Update then moves it
 * each frame until loadingBarCloseEnough passes, and at that point sets cc.hasBar. IntoUi swaps
 * the target for a small, centered, unrotated pose.
 */
using TMPro;
using UnityEngine;

public class LoadingBarController : MonoBehaviour, Interactable
{
    /// <summary>
    /// Target pose of the bar's parent in camera-local space; IntoUi overwrites all three values.
    /// </summary>
    private Vector3 handPosition = new Vector3(0.4f, -0.25f, 0.5f);
    private Quaternion handRotation = Quaternion.Euler(18f, 12f, -73f);
    private Vector3 handScale = new Vector3(1f, 1f, 1f);
    public float animationSpeed = 1f;
    /// <summary>
    /// The Vec3 threshold is used for both the position and the scale distance checks, while the
    /// Quat threshold is in degrees.
    /// </summary>
    public float AnimationShutOffThresholdVec3 = 0.01f;
    public float AnimationShutOffThresholdQuat = 1.5f;

    private bool aleadyGot = false;
    public Animator anim;
    public Transform bars;
    public TextMeshPro text;
    public float targetProgress;
    private float currentProgress = 0f;
    private float velProgress = 0;
    private float speedProgress = 0;
    public bool glitchMode;
    public bool end;

    public float jitterFactor;
    public GameObject hint;
    public CharacterController cc;
    public AudioSource StuckSoundSource;

    Vector3 velPos = new Vector3(0,0,0);
    Vector3 velScale = new Vector3(0,0,0);
    private bool pickUpAnimationInProgress;

    /// <summary>
    /// speed is the SmoothDamp smoothing time in seconds, so larger values approach prog more
    /// slowly.
    /// </summary>
    public void SetProgressAndText(float prog,float speed ,string txt)
    {
        text.text = txt; 
        targetProgress = prog;
        speedProgress = speed;
    }

    private void Awake()
    {
        // Replaces any AudioSource assigned in the Inspector with the one on this GameObject.
        StuckSoundSource = this.gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (currentProgress != targetProgress)
        {
            currentProgress = Mathf.SmoothDamp(currentProgress, targetProgress, ref velProgress, speedProgress);
            anim.SetFloat("Progress",currentProgress);
        }

        if(glitchMode)
        {
            // Random.value lies in [0,1], so the offset spans ±0.5 times jitterFactor; with
            // jitterFactor 0.2 the bars shift between -0.1 and 0.1 on x.
            bars.localPosition = new Vector3(-0.5f + Random.value, 0, 0) * jitterFactor;
        }

        if(pickUpAnimationInProgress)
        {
            // Each glide step moves the parent, not this object, and the rotation turns at most
            // 100 degrees per second.
            transform.parent.transform.localPosition = Vector3.SmoothDamp(transform.parent.transform.localPosition, handPosition, ref velPos, 0.3f);
            transform.parent.transform.localRotation = Quaternion.RotateTowards(transform.parent.transform.localRotation, handRotation, 100f * Time.deltaTime);
            transform.parent.transform.localScale = Vector3.SmoothDamp(transform.parent.transform.localScale, handScale, ref velScale, 0.3f);

            if(loadingBarCloseEnough())
            {
                cc.hasBar = true;
                pickUpAnimationInProgress = false;
            }
        }


        if(end)
        {
            // A 20-second smoothing time makes this drift very slowly, and it shares velPos and
            // velScale with the pick-up glide.
            transform.parent.transform.localPosition = Vector3.SmoothDamp(transform.parent.transform.localPosition, new Vector3(0,0,0.5f), ref velPos, 20f);
            transform.parent.transform.localScale = Vector3.SmoothDamp(transform.parent.transform.localScale, new Vector3(1,1,1), ref velScale, 20f);
        }
    }

    public void Use()
    {
        // Keeping the world position means the bar starts from where it was seen and glides from
        // there to the hand pose.
        transform.parent.transform.SetParent(cc.camera.transform, true);
        glitchMode = false;
        aleadyGot = true;
        pickUpAnimationInProgress = true;
    }

    public void IntoUi()
    {
        // Unlike Use, this leaves aleadyGot untouched; when the glide ends, it sets cc.hasBar true
        // again.
        transform.parent.transform.SetParent(cc.camera.transform, true);
        glitchMode = false;
        pickUpAnimationInProgress = true;
        handRotation = Quaternion.Euler(0, 0, -0f);
        handScale = new Vector3(0.3f, 0.3f, 0.3f);
        handPosition = new Vector3(0, 0.25f, 0.5f);
    }

    public void Highlight()
    {
        hint.SetActive(true);
    }

    public void DeHighlight()
    {
        hint.SetActive(false);
    }

    public bool IsReadyToInteract()
    {
        return aleadyGot == false;
    }

    private bool loadingBarCloseEnough()
    {
        if (Vector3.Distance(transform.parent.transform.localPosition, handPosition) > AnimationShutOffThresholdVec3)
        {
            return false;
        }

        if (Quaternion.Angle(transform.parent.transform.localRotation, handRotation) > AnimationShutOffThresholdQuat)
        {
            return false;
        }

        if (Vector3.Distance(transform.parent.transform.localScale, handScale) > AnimationShutOffThresholdVec3)
        {
            return false;
        }

        return true;
    }

    public void playStuckSound()
    {
        StuckSoundSource.Play();
    }
}

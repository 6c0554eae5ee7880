/*
 * A gear the player can carry. Use records the current parent, hands the gear to the
 * CharacterController, which parents it to the camera, disables its collider and starts an
 * animation. Update then eases the local position, rotation and scale toward a fixed hand pose
 * until all three are within thresholds. The gear can be picked up only while the player holds no
 * gear and it is not mounted; GearHolder sets mounted and starts or stops the animation.
 */
using UnityEngine;

public class Gear : MonoBehaviour, Interactable
{
    public CharacterController character;
    private bool readyToUse = true;

    private bool highlighted = false;

    private bool mounted = false;

    //Pick Up To Hand
    private Vector3 handPosition = new Vector3(0, -0.4f, 0.5f);
    /// <summary>
    /// The hand pose is relative to the camera set as parent by GiveGear: 0.4 below, 0.5 in front,
    /// and turned 180 degrees about y.
    /// </summary>
    private Quaternion handRotation = Quaternion.Euler(0f, 180f, 0f);
    private Vector3 handScale = new Vector3(1, 1, 1);

    public float AnimationShutOffThresholdVec3 = 0.01f;
    /// <summary>
    /// The Vec3 threshold is a distance used for both position and scale; the Quat threshold is in
    /// degrees.
    /// </summary>
    public float AnimationShutOffThresholdQuat = 1.5f;

    private Transform oldParent;

    private Rigidbody m_Rigidbody;

    public bool pickUpAnimationInProgress;

    /// <summary>
    /// These hold SmoothDamp's velocity state between frames, one for each damped vector.
    /// </summary>
    private Vector3 velPos;
    private Vector3 velScale;

    void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (pickUpAnimationInProgress)
        {
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, handPosition, ref velPos, 0.3f);
            // Position and scale ease with a 0.3 s smooth time, while rotation moves at a fixed
            // 100 degrees per second, so a 180 degree turn needs 1.8 s.
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, handRotation, 100f * Time.deltaTime);
            transform.localScale = Vector3.SmoothDamp(transform.localScale, handScale, ref velScale, 0.3f);

            if (gearCloseEnough())
            {
                pickUpAnimationInProgress = false;
            }
        }
    }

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
        if (character.HoldsGear())
        {
            return false;
        }
        if (mounted)
        {
            return false;
        }
        return true;
    }

    public void Use()
    {
        print("GEAR: Took gear");
            oldParent = transform.parent;
            character.GiveGear(this);
            pickUpAnimationInProgress = true;
            // With the collider off, the carried gear cannot be hit by the interaction ray.
            GetComponent<Collider>().enabled = false;
    }

    public void DropGear()
    {
        // Only the parent recorded by the last Use is restored; position, rotation and collider
        // are left as they are.
        transform.parent = oldParent;
    }

    public void SetMounted(bool isMounted)
    {
        mounted = isMounted;
    }

    public Rigidbody GetBody()
    {
        return m_Rigidbody;
    }

    private bool gearCloseEnough()
    {
        if (Vector3.Distance(transform.localPosition, handPosition) > AnimationShutOffThresholdVec3)
        {
            return false;
        }
        if (Quaternion.Angle(transform.localRotation, handRotation) > AnimationShutOffThresholdQuat)
        {
            return false;
        }
        if(Vector3.Distance(transform.localScale, handScale) > AnimationShutOffThresholdVec3)
        {
            return false;
        }
        return true;
    }
}

/*
 * A socket in the gear puzzle that either mounts the gear the player carries or hands its gear
 * back, and keeps the CharacterController's correct-gear count in step. A gear counts when its tag
 * matches correctGearSize: LargeCog with large, SmallCog with small. Fixed holders count from
 * Start and cannot be used. Once gears are turning, no holder can be used, and holders with a
 * correct gear spin in FixedUpdate and start their sound once.
 */
using UnityEngine;

public class GearHolder : MonoBehaviour, Interactable
{
    public CharacterController character;

    /// <summary>
    /// This makes the AudioSource start only on the first spinning physics step and not on every
    /// step.
    /// </summary>
    bool firstUpdate = true;

    public string correctGearSize;

    private Gear gear;

    public bool turnsRight;

    private bool highlighted = false;

    private bool holdsGear;

    private bool holdsCorrectGear;

    public Gear correctGear;
    public bool fixedGear;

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
        if(fixedGear)
        {
            return false;
        }
        if (character.GetGearsTurning())
        {
            return false;
        }
        print("GEARHOLDER: Gears not moving");
        // The holder is usable in two cases only: the player carries a gear and this socket is
        // empty, or the player's hands are empty and this socket is full.
        if (character.HoldsGear() == true && holdsGear == false)
        {
            return true;
        }
        print("GEARHOLDER: Holds no gear or gear already attached");
        if (character.HoldsGear() == false && holdsGear == true)
        {
            return true;
        }
        print("GEARHOLDER: Holds gear or no gear attached");
        print("GEARHOLDER: Can't be used");
        return false;
    }

    public void Use()
    {        
        if (character.HoldsGear())
        {
            print("GEARHOLDER: Char holds gear, trying to place gear");
            gear = character.GetGear();
            // Stopping the pick-up animation first keeps Gear.Update from pulling the mounted gear
            // back toward the hand pose.
            gear.pickUpAnimationInProgress = false;
            // The gear is reparented, and its local position, rotation and scale are then
            // overwritten with the socket pose.
            gear.transform.SetParent(transform, true);
            gear.transform.localPosition = new Vector3(0, 1.1f, 0);
            gear.transform.localRotation = Quaternion.Euler(90, 0, 0);
            gear.transform.localScale = new Vector3(2.890059f, 2.890059f, 8.195973f);

            character.RemoveGear();

            holdsGear = true;
            gear.SetMounted(true);
            // Example: a LargeCog placed in a holder whose correctGearSize is small is mounted but
            // not counted.
            if ((gear.tag.Equals("LargeCog") && correctGearSize.Equals("large")) || (gear.tag.Equals("SmallCog") && correctGearSize.Equals("small")))
            {
                holdsCorrectGear = true;
                character.IncrementCorrectGears();
            }
        } else
        {
            // The count is lowered only if this gear was counted, so correctGears tracks the
            // number of holders holding a correct gear.
            if(holdsCorrectGear)
            {
                character.DecrementCorrectGears();
            }
            print("GEARHOLDER: Took gear from Holder");
            gear.SetMounted(false);
            character.GiveGear(gear);
            gear.pickUpAnimationInProgress = true;
            holdsGear = false;
            holdsCorrectGear = false;
            gear = null;
        }
    }

    private void Start()
    {
        // The gear is linked to correctGear without being moved. holdsGear stays false, but
        // fixedGear already makes the holder unusable.
        if(fixedGear)
        {
            gear = correctGear;
            holdsCorrectGear = true;
            character.IncrementCorrectGears();
        }
    }

    private void FixedUpdate()
    {
        if(character.GetGearsTurning() && holdsCorrectGear)
        {
            if(firstUpdate)
            {
                Debug.Log("Playing fricking gear sounds !!!!");
                firstUpdate = false;
                AudioSource audioSource = gameObject.GetComponent<AudioSource>();
                if (audioSource != null)
                    audioSource.Play();
            }
            // The holder spins 100 degrees per second about local x, with the sign set by
            // turnsRight; large sockets turn at 0.8 times that, which is 80 degrees per second.
            transform.Rotate(new Vector3(turnsRight ? 100 : -100, 0, 0) * Time.deltaTime * (correctGearSize.Equals("large")? 0.8f: 1f), Space.Self);
        }
    }
    public bool HoldsCorrectGear()
    {
        return holdsCorrectGear;
    }
}

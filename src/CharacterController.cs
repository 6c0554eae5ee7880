/*
 * Drives the first-person player. Update tracks which of the four rebindable movement keys are
 * held, then, depending on three enable flags, turns the camera, sets the rigidbody's velocity and
 * raycasts for an Interactable to highlight and use. It also holds puzzle state that other scripts
 * read and write: the gear the player carries (parented to the camera), a count of correctly
 * mounted gears, the gears-turning and gears-done flags, and the movement-box references and
 * lines. Footsteps go through the AudioManager found in Start and are spaced out by stepDelay.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterController : MonoBehaviour
{
    public float maxMovementSpeed;
    public float movementAccerleration;
    public AudioManager audioManager;

    public float mouseSpeed;
    public float mouseSpeedVertical;
    public float mouseSpeedHorizontal;

    /// <summary>
    /// This is the largest ray-hit distance, in world units, at which checkInteractable will
    /// highlight or use a target.
    /// </summary>
    public float maxReichweite = 3f;
    /// <summary>
    /// These are the pitch limits in degrees. XAxisClamp holds the pitch accumulated so far, so
    /// moveCamera can keep it between them.
    /// </summary>
    public float maxXAxisClamp = 90;
    public float minXAxisClamp = -90;

    public Camera camera;

    /// <summary>
    /// GameManager's first stage passes only once all four keys are something other than
    /// KeyCode.None, and nothing in this class assigns them.
    /// </summary>
    public KeyCode forwardMovementKey;
    public KeyCode backwardMovementKey;
    public KeyCode leftMovementKey;
    public KeyCode rightMovementKey;

    public bool mouseInteractionEnabled;
    public bool mouseMovementEnabled;
    public bool characterMovementEnabled;
    /// <summary>
    /// This is set when an ending is reached, and only then does Escape quit the application.
    /// </summary>
    public bool end;

    private Interactable lastInteractable;
    private MovementBoxInteractableLeft lastUsedMovementBoxInteractableLeft;

    private List<LineRenderer> movementBoxLines = new List<LineRenderer>();

    private Gear myGear;

    private bool gearsTurning;

    /// <summary>
    /// GearHolder raises this when a matching gear is mounted, lowers it when one is removed, and
    /// each fixed holder adds one in Start. CheckGearsDone compares it with 9.
    /// </summary>
    private int correctGears;

    private bool gearsReallyDone;

    [HideInInspector]
    public bool hasBar = false;

    private Rigidbody rb;
    /// <summary>
    /// Held state is carried across frames from GetKeyDown and GetKeyUp events, and keys are not
    /// polled with GetKey each frame.
    /// </summary>
    private bool forwardMovementKeyIsPressed;
    private bool backwardMovementKeyIsPressed;
    private bool leftMovementKeyIsPressed;
    private bool rightMovementKeyIsPressed;

    private bool stairs;

    /// <summary>
    /// This is horizontal movement as a fraction of full speed. movePlayer keeps its magnitude at
    /// or below 1 and multiplies it by maxMovementSpeed when applying it.
    /// </summary>
    private Vector3 velocity;

    private float XAxisClamp = 0.0f;

    private float playerStandartDarg;

    /// <summary>
    /// This holds the Time.time of the last footstep played.
    /// </summary>
    private float stepStartTime;
    public float stepDelay = 0.25f;
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;

        rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            Debug.Log("Player ridgidbody empty");
        }
        // With rotation frozen, collisions cannot tip the body, and only moveCamera turns it.
        rb.freezeRotation = true;

        playerStandartDarg = rb.drag;

        // This replaces any AudioManager assigned in the inspector with the one found in the
        // scene.
        audioManager = FindObjectOfType<AudioManager>();
    }

    void Update()
    {
        if (mouseMovementEnabled)
            moveCamera();
        if(Input.GetKeyDown(forwardMovementKey))
        {
            forwardMovementKeyIsPressed = true;
        }
        if (Input.GetKeyDown(backwardMovementKey))
        {
            backwardMovementKeyIsPressed = true;
        }
        if (Input.GetKeyDown(leftMovementKey))
        {
            leftMovementKeyIsPressed = true;
        }
        if (Input.GetKeyDown(rightMovementKey))
        {
            rightMovementKeyIsPressed = true;
        }

        if (Input.GetKeyUp(forwardMovementKey))
        {
            forwardMovementKeyIsPressed = false;
        }
        if (Input.GetKeyUp(backwardMovementKey))
        {
            backwardMovementKeyIsPressed = false;
        }
        if (Input.GetKeyUp(leftMovementKey))
        {
            leftMovementKeyIsPressed = false;
        }
        if (Input.GetKeyUp(rightMovementKey))
        {
            rightMovementKeyIsPressed = false;
        }

        if(end && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Movement and the interaction ray both run after this frame's camera turn, so the ray
        // uses the current view.
        if(characterMovementEnabled)
            movePlayer();
        if(mouseInteractionEnabled)
            checkInteractable();
    }

    private void moveCamera()
    {
        // Each axis is scaled by the shared mouseSpeed, its own per-axis factor and
        // Time.deltaTime.
        float mouseX = Input.GetAxis("Mouse X") * mouseSpeed * mouseSpeedHorizontal * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSpeed * mouseSpeedVertical * Time.deltaTime;

        // Example: if XAxisClamp is 88 with a max of 90 and mouseY is 5, the sum is 93, so mouseY
        // is cut by 3 to 2 and XAxisClamp is pinned at 90. The camera then pitches only by the
        // allowed part.
        XAxisClamp += mouseY;
        if(XAxisClamp > maxXAxisClamp)
        {
            mouseY -= XAxisClamp - maxXAxisClamp;
            XAxisClamp = maxXAxisClamp;
        }
        else if(XAxisClamp < minXAxisClamp)
        {
            mouseY += minXAxisClamp - XAxisClamp;
            XAxisClamp = minXAxisClamp;
        }

        // Pitch goes on the camera and is negated so that moving the mouse up looks up. Yaw goes
        // on the body, so movement directions follow only the horizontal facing.
        camera.transform.Rotate(- mouseY, 0.0f, 0.0f);

        transform.Rotate(transform.up * mouseX);
    }

    void OnCollisionEnter(Collision coll)
    {
        // The stairs flag is read by movePlayer to switch the vertical speed.
        if (coll.collider.tag == "Stairs")
        {
            stairs = true;
        }
    }
    void OnCollisionExit(Collision coll)
    {
        if (coll.collider.tag == "Stairs")
        {
            stairs = false;
        }
    }

    private void movePlayer()
    {
        // Opposite keys cancel out: forward plus backward sums to zero, which counts as no input
        // and takes the else branch.
        Vector3 movementDirection = new Vector3();
        if (forwardMovementKeyIsPressed)
            movementDirection += transform.forward;
        if(backwardMovementKeyIsPressed)
            movementDirection += -transform.forward;
        if(leftMovementKeyIsPressed)
            movementDirection += -transform.right;
        if(rightMovementKeyIsPressed)
            movementDirection += transform.right;

        if (movementDirection != Vector3.zero)
        {
            // Acceleration builds up frame by frame. For example, with movementAccerleration 5 and
            // a 0.02 s frame, velocity grows by 0.1 per frame until the cap of 1 below.
            velocity += movementDirection.normalized * movementAccerleration * Time.deltaTime;
            // On an upright body, forward and right have no y part, so this push makes the
            // vertical speed used below come to 3.
            if (stairs)
                if (forwardMovementKeyIsPressed || backwardMovementKeyIsPressed || leftMovementKeyIsPressed || rightMovementKeyIsPressed)
                    movementDirection += transform.up * 3;
            if (velocity.magnitude > 1f)
                velocity = velocity.normalized;
            // Keeping the rigidbody's own y velocity leaves gravity and falling to the physics
            // engine; on stairs the upward push of movementDirection lifts the body instead.
            rb.velocity = new Vector3(velocity.x * maxMovementSpeed, stairs ? movementDirection.y : rb.velocity.y, velocity.z * maxMovementSpeed);
        }
        else
        {
            // With no key held, velocity is reloaded from the rigidbody's actual horizontal
            // velocity as a fraction of full speed, so the next key press continues from the
            // current physical motion.
            velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z) / maxMovementSpeed;
        }


        // The step check uses the rigidbody's full speed, vertical part included; playStep then
        // spaces the sounds out.
        if (rb.velocity.magnitude > maxMovementSpeed/2)
            playStep();
    }

    public bool enableInteraction()
    {
        mouseInteractionEnabled = true;
        return true;
    }

    public bool enableMovement()
    {
        characterMovementEnabled = true;
        return true;
    }
    public bool enableMouse()
    {
        mouseMovementEnabled = true;
        return true;
    }

    void checkInteractable()
    {
        RaycastHit hit;
        Interactable interactable = null;
        // The ray goes through the viewport centre, where the crosshair sits. With no hit within
        // maxReichweite, interactable stays null, so a target out of reach is dimmed below.
        if (Physics.Raycast(camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit) && hit.distance <= maxReichweite)
        {
            // If the hit object has no Interactable, interactable stays null and the last target
            // is dimmed below.
            interactable = hit.transform.GetComponent<Interactable>();
            
        }
        print(hit.GetType().Name);

        if (interactable != null)
        {
            // Readiness is asked every frame. A target that is not ready is not brightened, but it
            // keeps any earlier highlight until the ray leaves it.
            if (interactable.IsReadyToInteract() && hit.distance <= maxReichweite)
                interactable.Highlight();
            // A click uses the target only on the frame the left button goes down, and only if the
            // target is still ready.
            if (Input.GetMouseButtonDown(0))
            {
                if (interactable.IsReadyToInteract() && hit.distance <= maxReichweite)
                    interactable.Use();
            }
        }
        // The previous target is dimmed once the ray leaves it or it is out of reach. Each
        // interactable's highlighted flag stops repeated brightening from calls made every frame.
        if (lastInteractable != null)
        {
            if (lastInteractable != interactable)
            {
                lastInteractable.DeHighlight();
            }
        }
        lastInteractable = interactable;
    }

    /// <summary>
    /// The movement-box reference and lines are shared through the single CharacterController.
    /// These methods only store them and hand them back.
    /// </summary>
    public void SetLastUsedMovementBoxInteractableLeft(MovementBoxInteractableLeft lefti)
    {
        lastUsedMovementBoxInteractableLeft = lefti;
    }

    public MovementBoxInteractableLeft GetLastUsedMovementBoxInteractableLeft()
    {
        return lastUsedMovementBoxInteractableLeft;
    }

    public void AddLineToMovementBox(LineRenderer line)
    {
        movementBoxLines.Add(line);
    }

    public List<LineRenderer> GetMovementBoxLines()
    {
        // This returns the list itself, so a caller that changes it changes the stored lines.
        return movementBoxLines;
    }

    public bool HoldsGear()
    {
        return myGear != null;
    }

    public Gear GetGear()
    {
        return myGear;
    }

    public void RemoveGear()
    {
        myGear = null;
    }

    /// <summary>
    /// Reparenting to the camera makes the gear follow the view. Its local pose is left unchanged
    /// here, and Gear.Update eases it into the hand position when its animation flag is set.
    /// </summary>
    public void GiveGear(Gear gear)
    {
        myGear = gear;
        gear.transform.parent = camera.transform;
    }

    public bool GetGearsTurning()
    {
        return gearsTurning;
    }

    public void setGearsTurning(bool turning)
    {
        gearsTurning = turning;
        print("Gears Turning: " + turning);
    }

    public void IncrementCorrectGears()
    {
        correctGears++;
    }

    public void DecrementCorrectGears()
    {
        correctGears--;
    }

    public bool CheckGearsDone()
    {
        // Nine or more correct gears counts as done. GearButton checks this and only then calls
        // setGearsReallyDone, which GameManager polls through GearsDone.
        if(correctGears >= 9)
        {
            return true;
        }
        return false;
    }

    public void setGearsReallyDone()
    {
        gearsReallyDone = true;
    }

    public bool GearsDone()
    {
        return gearsReallyDone;
    }
    private void playStep()
    {
        // Example: with stepDelay 0.25, a step at 10.0 s blocks the next one until Time.time
        // passes 10.25 s.
        if (Time.time - stepStartTime > stepDelay)
        {
            stepStartTime = Time.time;
            // Random.Range with int bounds excludes the upper bound, so i is 1 to 4 and the names
            // Step1 to Step4 are played.
            int i = Random.Range(1, 5);
            audioManager.play("Step" + i);
        }
        
    }
}

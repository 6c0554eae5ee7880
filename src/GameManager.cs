/*
 * Runs the fake loading sequence that frames the puzzles. Start launches EarlyEvents, which steps
 * the loading bar, flickers the light and turns on mouse look and interaction, then stalls with
 * glitchMode on. Update is a state machine from 0 to 5. Each frame it polls one stage's condition
 * (all four movement keys bound, gears done, levers solved, sliding puzzle solved, codeOk), and on
 * success it increments state and starts the matching coroutine, which plays a success sound,
 * advances the bar and activates the next puzzle's objects. With debug set, every wait is skipped,
 * so a coroutine runs to its end in the frame it starts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool debug;
    public LoadingBarController lbc;
    public CharacterController cc;
    public GameObject light;
    public LeverManager levers;
    public SlidingPuzzle slidingPuzzle;
    public Material matSwitch;
    public Renderer fill;
    /// <summary>
    /// state is advanced only in Update. Each increment comes before its coroutine starts, so the
    /// same condition is not acted on again next frame.
    /// </summary>
    private int state = 0;
    public GameObject actGears;
    public GameObject deactSliding;
    public GameObject actSliding;
    public GameObject deactEnding;
    public GameObject actEnding;

    public AudioManager audioManager;
    /// <summary>
    /// KeypadKey appends digits to code. Nothing in this class sets codeOk; stage 4 only reads it.
    /// </summary>
    public string code = "";

    public bool codeOk;

    public TextMeshPro textCode;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(EarlyEvents());
    }

    IEnumerator EarlyEvents()
    {
        lbc.SetProgressAndText(0.1f, 5, "Initializing...");
        if(!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.1f, 1, "Initialized!");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.2f, 5, "Loading Light...");
        if (!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.2f, 1, "Loaded Light!");
        // The light goes on, off, on, off, on with gaps of 0.1, 0.1, 0.05 and 0.05 s, ends on,
        // then holds for 0.7 s.
        audioManager.play("LightWithKnack");
        light.SetActive(true);
        if (!debug)
            yield return new WaitForSeconds(0.1f);
        light.SetActive(false);
        if (!debug)
            yield return new WaitForSeconds(0.1f);
        light.SetActive(true);
        if (!debug)
            yield return new WaitForSeconds(0.05f);
        light.SetActive(false);
        if (!debug)
            yield return new WaitForSeconds(0.05f);
        light.SetActive(true);
        if (!debug)
            yield return new WaitForSeconds(0.7f);

        lbc.SetProgressAndText(0.25f, 5, "Loading Mouse...");
        if (!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.25f, 1, "Loaded Mouse!");
        // This class turns mouse look and interaction on but never turns movement on; it only
        // turns movement off in WinSequence.
        cc.enableMouse();
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.3f, 5, "Loading Interaction...");
        if (!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.3f, 1, "Loaded Interaction!");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.35f, 2, "Loading Movement...");
        if (!debug)
            yield return new WaitForSeconds(2);
        // Interaction is enabled while the bar still reads Loading Movement. The bar then stalls
        // in glitchMode with the stuck sound and the swapped fill material until Update sees all
        // four keys bound.
        cc.enableInteraction();

        lbc.glitchMode = true;
        lbc.playStuckSound();
        SwitchMaterial();
    }

    IEnumerator MovementSolved()
    {
        audioManager.play("Success");
        // The swaps alternate through the stages, ten in all, so matSwitch is on the fill while a
        // puzzle waits, the original returns once it is solved, and WinSequence ends on the
        // original.
        SwitchMaterial();
        lbc.SetProgressAndText(0.4f, 1, "Loaded Movement!");
        if (!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.45f, 5, "Loading Assets...");
        // The gears are switched on during Loading Assets, and stage 1 then waits for the gear
        // puzzle.
        actGears.SetActive(true);
        if (!debug)
            yield return new WaitForSeconds(3);
        SwitchMaterial();
        lbc.playStuckSound();
        lbc.glitchMode = true;
        if (!debug)
            yield return new WaitForSeconds(2);
        // Glitch mode lasts two seconds here, whereas EarlyEvents and SlidingPuzzleSolved leave it
        // on.
        lbc.glitchMode = false;
    }

    IEnumerator CogsSolved()
    {
        audioManager.play("Success");
        SwitchMaterial();
        lbc.SetProgressAndText(0.5f, 1, "Loading Assets...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.55f, 1, "Loaded Assets!");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.6f, 5, "Loading Textures...");
        if (!debug)
            yield return new WaitForSeconds(3);
        // Stage 2 polls levers.IsSolved, and the lever object becomes active only at this point.
        levers.gameObject.SetActive(true);
        SwitchMaterial();
        lbc.playStuckSound();
        lbc.glitchMode = true;
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.glitchMode = false;
    }

    IEnumerator LeversSolved()
    {
        SwitchMaterial();
        audioManager.play("Success");
        lbc.SetProgressAndText(0.65f, 1, "Loaded Textures!");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.7f, 5, "Loading Collision...");
        if (!debug)
            yield return new WaitForSeconds(3);
        // The sliding puzzle objects replace their inactive counterparts, and stage 3 then polls
        // slidingPuzzle.solved.
        deactSliding.SetActive(false);
        actSliding.SetActive(true);
        SwitchMaterial();
        lbc.playStuckSound();
        lbc.glitchMode = true;
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.glitchMode = false;
    }

    IEnumerator SlidingPuzzleSolved()
    {
        audioManager.play("Success");
        SwitchMaterial();

        lbc.SetProgressAndText(0.8f, 1, "Loaded Collision!");
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.SetProgressAndText(0.85f, 5, "Finalizing...");
        if (!debug)
            yield return new WaitForSeconds(3);
        SwitchMaterial();

        // Progress stays at 0.85 while the text changes. actEnding replaces deactEnding, and
        // glitchMode is left on until WinSequence clears it.
        lbc.SetProgressAndText(0.85f, 5, "FATAL ERROR");
        deactEnding.SetActive(false);
        actEnding.SetActive(true);
        lbc.glitchMode = true;
    }

    IEnumerator WinSequence()
    {
        // Glitch, movement and mouse look are switched off first, so the player stays still while
        // the bar replays every stage label from 0 up to 1.
        lbc.glitchMode = false;
        cc.characterMovementEnabled = false;
        cc.mouseMovementEnabled = false;
        lbc.end = true;

        SwitchMaterial();
        lbc.SetProgressAndText(0, 1, "Restarting...");
        if (!debug)
            yield return new WaitForSeconds(3);
        lbc.SetProgressAndText(0.1f, 1, "Initializing...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.2f, 1, "Loading Light...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.25f, 1, "Loading Mouse...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.3f, 1, "Loading Interaction...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.4f, 1, "Loading Movement...");
        if (!debug)
            yield return new WaitForSeconds(1);

        lbc.SetProgressAndText(0.5f, 1, "Loading Assets...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.6f, 1, "Loading Textures...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.7f, 1, "Loading Collision...");
        if (!debug)
            yield return new WaitForSeconds(1);
        lbc.SetProgressAndText(0.85f, 1, "Finalizing...");
        if (!debug)
            yield return new WaitForSeconds(3);

        lbc.SetProgressAndText(1f, 1, "SUCCESS!");
        if (!debug)
            yield return new WaitForSeconds(3);

        lbc.SetProgressAndText(1f, 1, "Thanks to you...");
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.SetProgressAndText(1f, 1, "...the game was loaded!");
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.SetProgressAndText(1f, 1, "To play the game...");
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.SetProgressAndText(1f, 1, "...check our submission for\nthe next Ludum Dare! :P");
        if (!debug)
            yield return new WaitForSeconds(4);

        lbc.SetProgressAndText(1f, 1, "Thanks for playing!");
        if (!debug)
            yield return new WaitForSeconds(2);
        lbc.SetProgressAndText(1f, 1, "ESC to Exit");
        // cc.end is set only after the last message, so Escape quits from then on.
        cc.end = true;
    }

    private void SwitchMaterial()
    {
        // Swapping through temp trades the two materials, so two calls in a row restore the first
        // one.
        Material temp = fill.material;
        fill.material = matSwitch;
        matSwitch = temp;
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case 0:
                if (cc.forwardMovementKey != KeyCode.None && cc.leftMovementKey != KeyCode.None && cc.rightMovementKey != KeyCode.None && cc.backwardMovementKey != KeyCode.None)
                {
                    state++;
                    StartCoroutine(MovementSolved());
                }
                break;
            case 1:
                // GearsDone needs GearButton's confirmation; a count of 9 correct gears alone does
                // not pass this stage.
                if(cc.GearsDone())
                {
                    state++;
                    StartCoroutine(CogsSolved());
                }
                break;
            case 2:
                if (levers.IsSolved())
                {
                    state++;
                    StartCoroutine(LeversSolved());
                }
                break;
            case 3:
                if(slidingPuzzle.solved)
                {
                    state++;
                    StartCoroutine(SlidingPuzzleSolved());
                }
                break;
            // After state reaches 5 no case matches, so Update does nothing more.
            case 4:
                if(codeOk)
                {
                    state++;
                    StartCoroutine(WinSequence());
                }
                break;
        }
    }
}

/*
 * Plays the game through Play, one stage per test: boot and the loading bar, mouse look, crosshair
 * use, key wiring and walking, the gear, lever and sliding stages, then the keypad and the two
 * endings. Each test builds a fresh Play, reaches its stage with the Play helpers, and then
 * asserts on game state, displayed text or captured console output after timed waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootAndPlayerTests
{
    [Fact]
    public void BootRunsTheBarToLoadingMovementThenTurnsOnLookAndInteractionAndSticks()
    {
        var play = new Play();
        play.Do("wait 1");
        Assert.Equal("Initializing...", play.Text);
        Assert.InRange(play.room.bar.anim.GetFloat("Progress"), 0.001f, 0.09f);

        // At 12.5 seconds in total mouse look is on but clicking is not. By 18.1 seconds (1 + 11.5
        // + 5.6) both are, the bar glitches and its fill is stuck, which is the moment Booted
        // waits for.
        play.Do("wait 11.5");
        Assert.True(play.cc.mouseMovementEnabled);
        Assert.False(play.cc.mouseInteractionEnabled);

        play.Do("wait 5.6");
        Assert.Equal("Loading Movement...", play.Text);
        Assert.True(play.cc.mouseInteractionEnabled);
        Assert.True(play.room.bar.glitchMode);
        Assert.True(play.room.gm.light.activeSelf);
        Assert.Equal("FillStuck", play.room.gm.fill.material.name);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraUpToItsClamp()
    {
        var play = new Play().Booted();
        Transform camera = play.cc.camera.transform;

        // Mouse x of 10 gives 20 degrees of yaw and y of 5 gives 10 degrees of pitch, so the test
        // expects 2 degrees per unit on both axes.
        play.Do("mouse 10 5");
        Assert.Equal(20f, Play.Yaw(play.room.player.transform), 2);
        Assert.Equal(10f, Play.Pitch(camera), 2);

        // 100 units would ask for 200 more degrees, so pitch stops at the clamp. Going back 10
        // units, or 20 degrees, must read 70, which holds only while the clamp is 90.
        play.Do("mouse 0 100");
        Assert.Equal(play.cc.maxXAxisClamp, Play.Pitch(camera), 2);
        play.Do("mouse 0 -10");
        Assert.Equal(70f, Play.Pitch(camera), 2);
    }

    [Fact]
    public void CrosshairHighlightsDimsAndUsesOnlyWithinReach()
    {
        var play = new Play().Booted();
        Material target = Play.Get<Renderer>("Target").material;

        // Red 0.625 is the highlighted colour and 0.5 the plain one. Stepping 10 units back takes
        // the target out of reach, so it dims by the next update without a new look.
        play.Do("look Target");
        Assert.Equal(0.625f, target.color.r, 4);
        play.room.player.transform.position = new Vector3(0, 0, -10);
        play.Do("wait 0.1");
        Assert.Equal(0.5f, target.color.r, 4);
        play.room.player.transform.position = Vector3.zero;
        play.Do("look Target");
        Assert.Equal(0.625f, target.color.r, 4);
        play.Do("look DirectionBoxUp");
        Assert.Equal(0.5f, target.color.r, 4);
        play.Do("click");
        Assert.NotNull(play.cc.GetLastUsedMovementBoxInteractableLeft());

        // Out of reach the click has no effect: the box stays plain and the up box is still the
        // last one used.
        play.room.player.transform.position = new Vector3(0, 0, -10);
        play.Use("DirectionBoxDown");
        Assert.Equal(0.5f, Play.Get<Renderer>("DirectionBoxDown").material.color.r, 4);
        Assert.Equal("DirectionBoxUp", play.cc.GetLastUsedMovementBoxInteractableLeft().name);
    }

    [Fact]
    public void WiringAllFourKeysBindsThemDrawsLinesAndSolvesTheFirstStage()
    {
        var play = new Play().Booted();
        // A direction box followed by a key box binds that key, draws one line and enables
        // walking. Using the same direction box again removes the line.
        play.Use("DirectionBoxUp", "KeyBoxW");
        Assert.Equal(KeyCode.W, play.cc.forwardMovementKey);
        Assert.Single(play.cc.GetMovementBoxLines());
        Assert.True(play.cc.characterMovementEnabled);
        play.Use("DirectionBoxUp");
        Assert.Empty(play.cc.GetMovementBoxLines());

        // Wiring all four pairs solves the stage, and 3.1 seconds later the gear act shows.
        play.WireKeys();
        Assert.Equal(4, play.cc.GetMovementBoxLines().Count);
        Assert.Equal(KeyCode.D, play.cc.rightMovementKey);
        Assert.Equal("Loaded Movement!", play.Text);
        play.Do("wait 3.1");
        Assert.True(play.room.gm.actGears.activeSelf);
    }

    [Fact]
    public void HeldKeysWalkAlongTheViewAtFullSpeedWithSpacedFootsteps()
    {
        var play = new Play().Booted();
        play.WireKeys();

        // The view still faces +z after boot, so holding W for one second moves the player along z
        // with x unchanged. The captured output must hold 3 or 4 step sounds.
        string heard = Play.Heard(() => play.Do("press W", "wait 1"));

        Vector3 position = play.room.player.transform.position;
        Assert.True(position.z > 2 && System.Math.Abs(position.x) < 0.01f);
        Assert.Equal(play.cc.maxMovementSpeed, play.room.player.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.InRange(heard.Split('\n').Count(line => line.StartsWith("sound Step")), 3, 4);
    }

    [Fact]
    public void TheLoadingBarGlidesIntoTheHand()
    {
        var play = new Play().Booted();
        play.Do("look LoadingBar");
        Assert.True(play.room.bar.hint.activeSelf);

        // The bar glides rather than jumping: 0.1 seconds after the click it is not held, and 3.1
        // seconds after it is, in a holder hung from the camera.
        play.Do("click", "wait 0.1");
        Assert.False(play.cc.hasBar);
        play.Do("wait 3");
        Assert.True(play.cc.hasBar);
        Assert.Same(play.cc.camera.transform, play.room.bar.transform.parent.parent);
    }
}

public class StageTests
{
    [Fact]
    public void TheLidTakesTheBarInHandPingPongsItOpensAndMovesTheBarIntoTheUi()
    {
        var play = new Play().Booted();
        play.ReachEnding();
        LidRemoval lid = Play.Get<LidRemoval>("Lid");
        Transform barHolder = play.room.bar.transform.parent;
        // With the bar in hand the lid first drops the holder. After the bar is picked up again,
        // the lid takes the holder into the ending act; its animator stops within 5.2 seconds, and
        // 3 seconds later the holder is back on the camera at a scale near 0.3.
        play.Use("Lid");
        Assert.Null(barHolder.parent);

        play.Use("LoadingBar");
        play.Do("wait 3");
        play.Use("Lid");
        Assert.Same(play.room.gm.actEnding.transform, barHolder.parent);
        play.Do("wait 5.2");
        Assert.Equal(0f, lid.lid.speed);
        play.Do("wait 3");
        Assert.Same(play.cc.camera.transform, barHolder.parent);
        Assert.Equal(0.3f, barHolder.localScale.x, 1);
    }

    [Fact]
    public void NineCorrectGearsAndTheButtonSolveTheGearStage()
    {
        var play = new Play().Booted();
        play.WireKeys();
        play.Do("wait 3.1");
        // A mounted gear becomes a child of its holder. Using that holder again takes the gear
        // back, so GearSmallB can move on to HolderSmall8.
        play.Use("GearSmallB", "HolderLarge3");
        Assert.Same(Engine.Find("HolderLarge3").transform, Engine.Find("GearSmallB").transform.parent);

        play.Use("HolderLarge3", "HolderSmall8", "GearSmallA", "HolderSmall4", "GearButton");
        // The button does not finish the stage while the large gear is missing. Once GearLargeA is
        // in place the check passes, the next button press completes the stage, and within 5.1
        // seconds the levers show and the gears have turned.
        Assert.False(play.cc.GearsDone());
        play.Use("GearLargeA", "HolderLarge3");
        Assert.True(play.cc.CheckGearsDone());
        play.Use("GearButton");
        Assert.True(play.cc.GearsDone());
        play.Do("wait 5.1");
        Assert.Equal("Loading Textures...", play.Text);
        Assert.True(play.room.gm.levers.gameObject.activeSelf);
        Assert.NotEqual(Quaternion.identity, Engine.Find("HolderLarge1").transform.localRotation);
    }

    [Fact]
    public void LeversInTheirWantedPositionsSolveTheLeverStage()
    {
        var play = new Play().Booted();
        play.WireKeys();
        play.MountGears();
        play.Do("wait 5.1");
        // Flipping all four levers is one too many, and flipping Lever2 back solves the stage, so
        // the wanted set is levers 1, 3 and 4, as in SetLevers.
        play.Use("Lever1", "Lever2", "Lever3", "Lever4");
        Assert.Equal("Loading Textures...", play.Text);

        play.Use("Lever2");
        Assert.Equal("Loaded Textures!", play.Text);
        play.Do("wait 4.1");
        Assert.True(play.room.gm.actSliding.activeSelf);
        Assert.False(play.room.gm.levers.gameObject.activeSelf);
    }

    [Fact]
    public void ArrowsMoveTheFreeFieldExceptAtTheEdgeOrMidSlideUntilSolved()
    {
        var play = new Play().Booted();
        play.WireKeys();
        play.MountGears();
        play.SetLevers();
        play.Do("wait 4.1");
        SlidingPuzzle puzzle = play.room.gm.slidingPuzzle;
        // ArrowLeft is the edge case of the test name: x stays at 1. ArrowDown pressed straight
        // after ArrowRight falls mid-slide, so only x changes, to 0.
        play.Use("ArrowLeft");
        Assert.Equal(1f, puzzle.freeField.x);

        play.Use("ArrowRight", "ArrowDown");
        Assert.Equal((0f, 0f), (puzzle.freeField.x, puzzle.freeField.y));
        // With 2-second waits each press finishes its slide, and Down then Right solve the puzzle.
        // 5.1 seconds later the ending act shows.
        play.Do("wait 2");
        play.Use("ArrowDown");
        play.Do("wait 2");
        play.Use("ArrowRight");
        play.Do("wait 2");
        Assert.True(puzzle.solved);
        Assert.Equal("Loaded Collision!", play.Text);
        play.Do("wait 5.1");
        Assert.Equal("FATAL ERROR", play.Text);
        Assert.True(play.room.gm.actEnding.activeSelf);
    }

    [Fact]
    public void TheKeypadTypesFourDigitsShowsErrOnAWrongCodeAndWinsOnTheRightOne()
    {
        var play = new Play().Booted();
        play.ReachEnding();
        // Of five digit presses only four are kept. After ERR, the next digit starts a new code,
        // so 3141 is the one accepted.
        play.Use("Keypad1", "Keypad2", "Keypad3", "Keypad4", "Keypad5");
        Assert.Equal("1234", play.room.gm.textCode.text);
        play.Use("KeypadEnter");
        Assert.Equal("ERR", play.room.gm.textCode.text);
        Assert.False(play.room.gm.codeOk);

        play.Use("Keypad3");
        Assert.Equal("3", play.room.gm.textCode.text);
        play.Use("Keypad1", "Keypad4", "Keypad1", "KeypadEnter");
        Assert.True(play.room.gm.codeOk);
        // A second after the right code all movement is off. 30 seconds later the restart text
        // gives way to the exit prompt.
        play.Do("wait 1");
        Assert.False(play.cc.mouseMovementEnabled || play.cc.characterMovementEnabled);
        Assert.Equal("Restarting...", play.Text);
        play.Do("wait 30");
        Assert.Equal("ESC to Exit", play.Text);
        Assert.True(play.cc.end);
    }

    [Fact]
    public void TheBadEndingButtonShowsTheBluescreenASecondLater()
    {
        var play = new Play().Booted();
        play.ReachEnding();
        GameObject bluescreen = Play.Get<BadEnding>("BadEndingButton").bluescreen;
        play.Use("BadEndingButton");
        // The bluescreen appears between 0.5 and 1.1 seconds after the press.
        play.Do("wait 0.5");
        Assert.False(bluescreen.activeSelf);

        play.Do("wait 0.6");
        Assert.True(bluescreen.activeSelf);
        Assert.False(play.cc.characterMovementEnabled);
    }

    [Fact]
    public void EscapeQuitsOnlyAfterAnEnding()
    {
        var play = new Play().Booted();
        play.Do("press Escape");
        Assert.False(Engine.QuitRequested);

        play.ReachEnding();
        play.Use("BadEndingButton");
        play.Do("wait 1.1", "press Escape");
        Assert.True(Engine.QuitRequested);
    }
}

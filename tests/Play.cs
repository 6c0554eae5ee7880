/*
 * Drives one Room through text commands. Do hands each command to Commands.Execute in order, Use
 * turns a name into a look followed by a click, and the stage helpers chain uses and waits so that
 * each starts where the previous one ended. Get, Heard, Pitch and Yaw read state back for asserts.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>A room played as a player would, through the example's commands.</summary>
public class Play
{
    public readonly Room room = new Room();
    public CharacterController cc => room.cc;
    public string Text => room.bar.text.text;

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Execute(room, command);
    }

    public void Use(params string[] names)
    {
        foreach (string name in names)
            Do("look " + name, "click");
    }

    public static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    /// <summary>What the player sees, hears and the log says while the action runs.</summary>
    public static string Heard(Action action)
    {
        TextWriter output = Console.Out, error = Console.Error;
        var heard = new StringWriter();
        // Both streams go to one writer, so warnings and errors land in the same text. The finally
        // restores them even if the action throws.
        Console.SetOut(heard);
        Console.SetError(heard);
        try { action(); }
        finally { Console.SetOut(output); Console.SetError(error); }
        return heard.ToString();
    }

    /// <summary>
    /// Pitch is the angle of forward above the horizontal, from -90 to 90 degrees: forward (0, 1,
    /// 1) gives 45. Yaw turns from +z toward +x, so +z gives 0 and (1, 0, 1) gives 45.
    /// </summary>
    public static float Pitch(Transform t) => MathF.Atan2(t.forward.y, MathF.Sqrt(t.forward.x * t.forward.x + t.forward.z * t.forward.z)) * 180 / MathF.PI;
    public static float Yaw(Transform t) => MathF.Atan2(t.forward.x, t.forward.z) * 180 / MathF.PI;

    // The stages, each from the moment the one before is solved.
    public Play Booted() { Do("wait 18.1"); return this; }
    public void WireKeys() => Use("DirectionBoxUp", "KeyBoxW", "DirectionBoxDown", "KeyBoxS", "DirectionBoxLeft", "KeyBoxA", "DirectionBoxRight", "KeyBoxD");
    public void MountGears() { Do("wait 3.1"); Use("GearLargeA", "HolderLarge3", "GearSmallA", "HolderSmall4", "GearSmallB", "HolderSmall8", "GearButton"); }
    public void SetLevers() { Do("wait 5.1"); Use("Lever1", "Lever3", "Lever4"); }
    public void SolvePuzzle() { Do("wait 4.1"); Use("ArrowRight"); Do("wait 2"); Use("ArrowDown"); Do("wait 2"); Use("ArrowRight"); Do("wait 2"); }
    public void ReachEnding() { WireKeys(); MountGears(); SetLevers(); SolvePuzzle(); Do("wait 5.1"); }
}

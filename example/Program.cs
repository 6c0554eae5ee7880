using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The host's part: builds the room (as loading the scene would, silently), then runs frames and
// turns typed commands, one a line, into the engine's input.
TextWriter screen = Console.Out;
Console.SetOut(TextWriter.Null);
var room = new Room();
Console.SetOut(screen);
Console.WriteLine("The room is loaded. Commands: look NAME, click, press KEY, release KEY, mouse DX DY, wait SECONDS, status.");
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
    Commands.Execute(room, line);
if (Engine.QuitRequested)
    Console.WriteLine("The game has quit.");

public static class Commands
{
    /// <summary>Carries out one command; each known one runs at least one frame.</summary>
    public static void Execute(Room room, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "look":
                GameObject aimed = Engine.Find(argument);
                if (aimed == null)
                {
                    Console.WriteLine($"There is nothing named '{argument}'.");
                    break;
                }
                Engine.Aimed = aimed;
                Engine.Frame();
                break;
            case "click":
                Engine.Click();
                Engine.Frame();
                break;
            case "press" or "release" when Enum.GetNames<KeyCode>().Contains(argument):
                KeyCode key = Enum.Parse<KeyCode>(argument);
                if (words[0] == "press")
                    Engine.Press(key);
                else
                    Engine.Release(key);
                Engine.Frame();
                break;
            case "press" or "release":
                Console.WriteLine($"There is no key '{argument}'. Keys: {string.Join(", ", Enum.GetNames<KeyCode>())}.");
                break;
            case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                              && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy):
                Engine.Mouse(dx, dy);
                Engine.Frame();
                break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                break;
            case "status":
                Console.WriteLine(Status(room));
                Engine.Frame();
                break;
            default:
                Console.WriteLine($"Unknown command: {line.Trim()}");
                break;
        }
    }

    private static string Status(Room room)
    {
        Vector3 body = room.player.transform.forward, view = room.cc.camera.transform.forward;
        double yaw = Math.Atan2(body.x, body.z) * 180 / Math.PI;
        double pitch = Math.Atan2(view.y, Math.Sqrt(view.x * view.x + view.z * view.z)) * 180 / Math.PI;
        string aimed = Physics.Raycast(room.cc.camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit hit)
            ? $"{hit.transform.name}, {hit.distance:F2} away" : "nothing";
        return string.Format(CultureInfo.InvariantCulture, "status: at {0}, yaw {1:F1}, pitch {2:F1}, aiming at {3}, bar at {4:F2} (heading for {5:F2}){6}",
            room.player.transform.position, yaw, pitch, aimed, room.bar.anim.GetFloat("Progress"), room.bar.targetProgress, room.cc.hasBar ? ", bar in hand" : "");
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    [Fact]
    public void AudioManagerPlaysSoundsByNameAndWarnsOfUnknownOnes()
    {
        Engine.Reset();
        var manager = new GameObject("AudioManager").AddComponent<AudioManager>();
        manager.sounds = new[] { new Sound { name = "Success", clip = new AudioClip { name = "success-clip" }, volume = 1 } };
        Engine.Frame();
        var shown = new StringWriter();
        var log = new StringWriter();
        Console.SetOut(shown);
        Console.SetError(log);

        manager.play("Success");
        manager.play("Missing");

        Assert.Equal("sound success-clip" + Environment.NewLine, shown.ToString());
        Assert.Contains("Sound: Missing not found", log.ToString());
    }
}

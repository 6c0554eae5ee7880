/*
 * Captures console output while a just-started room's audio manager plays one known sound name and
 * one unknown name, and checks that only the known sound plays while the unknown name is reported.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    [Fact]
    public void AudioManagerPlaysSoundsByNameAndWarnsOfUnknownOnes()
    {
        var play = new Play();
        play.Do("wait 0.02");

        string heard = Play.Heard(() => { play.room.gm.audioManager.play("Success"); play.room.gm.audioManager.play("Missing"); });

        Assert.Contains("sound Success", heard);
        Assert.Contains("Sound: Missing not found", heard);
        Assert.DoesNotContain("sound Missing", heard);
    }
}

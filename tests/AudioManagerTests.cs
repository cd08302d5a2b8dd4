/*
 * Checks AudioManager against the clips in the build's Resources/Audio folders. It has one child
 * source per file, effects play as copies of template sources that are destroyed when they end,
 * and music and effect volumes follow the volume settings, muting and fades. Each test begins in
 * an empty scene with the global volume at 1. Time moves only through Engine.RunFrames, and
 * private fields are read by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AudioManagerTests
{
    /// <summary>
    /// xUnit builds a new instance for each test. Loading the empty scene destroys every root
    /// object left by the previous test, and the volume reset keeps levels from carrying over
    /// between tests.
    /// </summary>
    public AudioManagerTests()
    {
        SceneManager.scenes["Empty"] = () => { };
        SceneManager.LoadScene("Empty");
        AudioManager.SetGlobalVolume(1);
    }

    /// <summary>
    /// Reads a private instance or static field by name, and GameTests uses it too. A misspelt name
    /// makes GetField return null, so GetValue throws NullReferenceException.
    /// </summary>
    internal static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);

    static List<AudioSource> LiveEffects() => Field<List<AudioSource>>(AudioManager.GetInstance(), "sfxSources");

    static AudioSource Music() => Field<AudioSource>(AudioManager.GetInstance(), "bgmSource");

    /// <summary>
    /// The path is relative to the manager, so "SFX/FAIL_1" is the FAIL_1 child of its SFX child.
    /// </summary>
    static AudioSource Template(string path) =>
        AudioManager.GetInstance().transform.Find(path).GetComponent<AudioSource>();

    [Fact]
    public void SourcesMatchTheAudioFilesAndASyncDropsChildrenWithNoClip()
    {
        Transform manager = AudioManager.GetInstance().transform;
        foreach (string folder in new[] { "Music", "SFX" })
        {
            string files = Path.Combine(AppContext.BaseDirectory, "Resources", "Audio", folder);
            // Compares both sides as sorted lists, so each file in Music and SFX needs exactly one
            // child of the same name, without its extension.
            Assert.Equal(Directory.GetFiles(files).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n),
                manager.Find(folder).Cast<Transform>().Select(t => t.gameObject.name).OrderBy(n => n));
        }

        AudioSource kept = Template("SFX/FAIL_1");
        // This child has no AudioSource and so no clip, which is what the call below should
        // remove.
        new GameObject("Orphan").transform.parent = manager.Find("SFX");
        // The source with a clip survives the call, while Orphan no longer appears under SFX.
        Assert.Contains(kept, AudioManager.GetInstance().CreateAudioSources("SFX"));
        Assert.Null(manager.Find("SFX/Orphan"));
    }

    [Fact]
    public void PlaySFXPlaysACopyOfTheTemplateUntilTheClipEnds()
    {
        AudioSource template = Template("SFX/MESSAGE_SEND");
        template.volume = 0.5f;
        template.pitch = 0.5f;
        // The expected copy volume is the template's 0.5 times the effects level of 0.5, which
        // gives 0.25. Pitch does not enter the volume.
        AudioManager.SetSFXVolume(0.5f);

        AudioManager.PlaySFX("MESSAGE_SEND");
        AudioSource copy = LiveEffects().Single();
        Assert.NotSame(template, copy);
        Assert.Same(template.clip, copy.clip);
        Assert.Equal(0.25f, copy.volume);
        Assert.True(copy.isPlaying);

        // The 0.25 s clip lasts 0.5 s at half pitch.
        Engine.RunFrames(4);
        Assert.Contains(copy, LiveEffects());
        // RunFrames stops as soon as no coroutine waits, so 100 is only an upper bound on the time
        // to the clip's end.
        Engine.RunFrames(100);
        Assert.Empty(LiveEffects());
        // Uses the destroyed-equals-null comparison, so this proves the copy was destroyed and not
        // only taken out of the list.
        Assert.True(copy == null);
    }

    [Fact]
    public void PlaySFXFixedDurationLoopsUntilTheDurationEnds()
    {
        AudioManager.PlaySFXFixedDuration("MESSAGE_TYPING", 1f, 0.5f);
        AudioSource copy = LiveEffects().Single();
        Assert.True(copy.loop);
        Assert.Equal(0.5f, copy.volume);

        // Five frames make 0.5 s, short of the 1 s passed in, so the looping copy is still live.
        Engine.RunFrames(5);
        Assert.Contains(copy, LiveEffects());
        Engine.RunFrames(100);
        Assert.Empty(LiveEffects());
    }

    [Fact]
    public void VolumeSettingsScaleTheMusicAndTheLiveEffects()
    {
        Template("SFX/MESSAGE_SEND").volume = 0.5f;
        AudioManager.PlayBGM("MUSIC_MAIN_2");
        AudioManager.PlaySFX("MESSAGE_SEND");

        AudioManager.SetBGMVolume(0.5f);
        // Music follows the new 0.5 level, while the effect keeps its template's 0.5, untouched by
        // the music setting.
        Assert.Equal(0.5f, Music().volume);
        Assert.Equal(0.5f, LiveEffects()[0].volume);

        AudioManager.SetSFXVolume(0.5f);
        Assert.Equal(0.25f, LiveEffects()[0].volume);

        AudioManager.SetGlobalVolume(0.2f);
        Assert.Equal(0.2f, Music().volume);
        Assert.Equal(0.1f, LiveEffects()[0].volume);
    }

    [Fact]
    public void UnmutingRestoresTheLevelsThatMutingKept()
    {
        Template("SFX/MESSAGE_SEND").volume = 0.5f;
        AudioManager.SetGlobalVolume(0.8f);
        AudioManager.PlayBGM("MUSIC_MAIN_2");
        AudioManager.PlaySFX("MESSAGE_SEND");

        // Muting zeroes the music and every live effect. Unmuting brings back 0.8 and 0.5 × 0.8 =
        // 0.4.
        AudioManager.DisableSoundImmediate();
        Assert.Equal((0f, 0f), (Music().volume, LiveEffects()[0].volume));
        AudioManager.EnableSoundImmediate();
        // The effect is still in the list after the round trip, and the frames below let it finish
        // and be destroyed.
        Assert.Equal((0.8f, 0.4f), (Music().volume, LiveEffects()[0].volume));
        Engine.RunFrames(100);
        Assert.Empty(LiveEffects());
    }

    [Fact]
    public void FadesRampTheOutgoingMusicDownAndStopIt()
    {
        AudioManager.PlayBGM("MUSIC_MAIN_2");
        AudioSource first = Music();
        AudioManager.PlayBGM("MUSIC_MAIN_2", true, 2f);
        AudioSource second = Music();

        // Half a second in, the first track is fading down and the second waits silent.
        Engine.RunFrames(5);
        Assert.True(first != null && first.isPlaying && first.volume > 0.4f && first.volume < 1f);
        Assert.Equal(0f, second.volume);
        // One frame after muting, both tracks are still at 0, so the running fade does not raise
        // either of them while the sound is off.
        AudioManager.DisableSoundImmediate();
        Engine.RunFrames(1);
        Assert.Equal((0f, 0f), (first.volume, second.volume));
        AudioManager.EnableSoundImmediate();

        // Twenty-one frames have now run since the fade began, 2.1 s, past the 2 s passed in. The
        // old track is destroyed and the new one is audible.
        Engine.RunFrames(15);
        Assert.True(first == null);
        Assert.True(second.volume > 0.5f);

        // Fades out over 1 s. Afterwards the faded track is destroyed and Music() returns a source
        // that is not playing.
        AudioManager.StopBGM(true, 1f);
        Engine.RunFrames(100);
        AudioManager.SetBGMVolume(1f);
        Assert.True(second == null && !Music().isPlaying);
    }
}

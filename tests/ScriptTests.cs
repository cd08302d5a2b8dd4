/*
 * Tests that RandomColour advances the hue by the golden ratio from a reset seed, that
 * CopyComponent reproduces an AudioSource's settings on another GameObject, and that each
 * interest's Bio follows one fixed layout.
 */
using System.Reflection;
using Interests;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void RandomColourStepsTheHueByTheGoldenRatio()
    {
        // Sets the private static seed to zero through reflection, so the two colours below do not
        // depend on earlier calls.
        typeof(Utility).GetField("seed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);

        // The second hue is 0.618 doubled, 1.236, wrapped to 0.236.
        Color first = Utility.RandomColour(), second = Utility.RandomColour();

        // Hue 0.618 lies between cyan and blue, hue 0.236 between yellow and green.
        Assert.Equal("0.475 0.614 0.95 | 0.752 0.95 0.475", $"{first.r:0.###} {first.g:0.###} {first.b:0.###} | {second.r:0.###} {second.g:0.###} {second.b:0.###}");
    }

    [Fact]
    public void CopyComponentCopiesAnAudioSourcesSettings()
    {
        AudioSource original = new GameObject("Original").AddComponent<AudioSource>();
        // Takes the first clip found under Audio/SFX; the test fails if none exists there.
        original.clip = (AudioClip)Resources.LoadAll("Audio/SFX", typeof(AudioClip))[0];
        original.volume = 0.3f;
        original.pitch = 1.5f;
        original.loop = true;
        GameObject destination = new GameObject("Destination");

        AudioSource copy = Utility.CopyComponent(original, destination);

        Assert.Same(destination, copy.gameObject);
        Assert.Equal((original.clip, 0.3f, 1.5f, true), (copy.clip, copy.volume, copy.pitch, copy.loop));
    }

    [Fact]
    public void EachBioIsTheNameABlankLineAndTheBinaryTextAsWritten()
    {
        // Bio must be the Name, two newlines, then one or more space-separated 8-digit binary
        // groups.
        foreach (Interest interest in new Interest[] { new Interest1(), new Interest2(), new Interest3() })
            Assert.Matches("^" + interest.Name + "\n\n[01]{8}( [01]{8})*$", interest.Bio);
    }
}

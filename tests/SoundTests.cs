/*
 * Tests play SoundEffect through the sound settings and check the AudioSource that playing
 * creates, including its removal once the clip has played. They then check how SoundSettingsMapper
 * handles a sound with no setting and a duplicate setting file added before a rescan. Each effect
 * is built by the Effect helper.
 */
using System.IO;
using Briletia.Sound;
using UnityEngine;
using Xunit;

/// <summary>
/// SoundEffect through the game's sound settings, and SoundSettingsMapper's scan and lookup.
/// </summary>
public class SoundTests : EngineTest
{
    private readonly SoundSettingsMapper _mapper;

    public SoundTests()
    {
        _mapper = ScriptableObject.CreateInstance<SoundSettingsMapper>();
    }

    private static SoundEffect Effect(Sounds sound)
    {
        var effect = new SoundEffect();
        // The sound is written into the private field by name through GameScene.Set, so renaming
        // _sound in SoundEffect breaks every test here.
        GameScene.Set(effect, "_sound", sound);
        return effect;
    }

    [Fact]
    public void PlayPutsTheSettingOnASourceThatGoesWhenTheClipHasPlayed()
    {
        var at = new GameObject("Spot").transform;
        at.position = new Vector3(1, 2, 3);

        Effect(Sounds.PointsLost).Play(at);

        AudioSource source = Object.FindObjectOfType<AudioSource>();
        Assert.Equal("Blank", source.clip.name);
        Assert.Equal(0.8f, source.volume);
        Assert.Equal(0.7f, source.pitch);
        Assert.Equal(0f, source.spatialBlend);
        Assert.Equal(new Vector3(1, 2, 3), source.transform.position);

        Effect(Sounds.Step_01).Play(at, new SoundEffect.CustomOverwrite { Pitch = 1.7f });
        AudioSource step = Object.FindObjectsOfType<AudioSource>()[1];
        Assert.Equal(1.7f, step.pitch);
        Assert.Equal(1f, step.spatialBlend);
        Assert.Equal(AudioRolloffMode.Linear, step.rolloffMode);

        // After 20 frames one of the two sources is gone and after 5 more both are, so the sources
        // are removed at different frames.
        Frames(20);
        Assert.Single(Object.FindObjectsOfType<AudioSource>());
        Frames(5);
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
    }

    [Fact]
    public void MapperReportsMissingTypesAndKeepsTheFirstOfTwoSettings()
    {
        Effect(Sounds.Jump_01).Play();
        // A sound with no setting creates no source; the mapper returns null and logs the missing
        // type instead.
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
        Assert.Null(_mapper.GetSoundSetting(Sounds.Jump_01));
        Assert.Contains("No SoundSetting defined for type 'Jump_01'", Log);

        // The extra file is deleted in finally so that a failing Scan still leaves the folder as
        // it was for later tests.
        string duplicate = Path.Combine(Application.dataPath, "Resources", "SoundSettings", "Z_Step.json");
        File.WriteAllText(duplicate, "{ \"_type\": \"Step_01\", \"_volume\": 0.1 }");
        try
        {
            _mapper.Scan();
        }
        finally
        {
            File.Delete(duplicate);
        }

        // The existing Step_01 volume of 0.4 is kept over the new file's 0.1, and the count of 7
        // shows that the duplicate was not added.
        Assert.Equal(0.4f, _mapper.GetSoundSetting(Sounds.Step_01).Volume);
        Assert.Equal(7, _mapper.Settings.Count);
        Assert.Contains("Skipping setting 'Z_Step' because of duplicate type 'Step_01'.", Log);
    }
}

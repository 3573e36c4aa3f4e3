/*
 * Checks volume settings end to end. A saved progress file feeds the menu's sliders, its music
 * source and AudioListener. Slider changes and the mute toggle must outlast leaving and reloading
 * the menu. In level 1 the in-game music slider must drive the menu slider, both music sources and
 * the saved setting. Sliders in the second test are built by hand and changed through the stub
 * setter, which stores the clamped value before it invokes listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class AudioTests : World
{
    /// <summary>
    /// The float that onValueChanged passes is dropped, and the wrapped handler is called with no
    /// argument.
    /// </summary>
    static Slider NewSlider(string name, UnityAction onChange)
    {
        var slider = Scenes.Obj(name).AddComponent<Slider>();
        slider.onValueChanged.AddListener(v => onChange());
        return slider;
    }

    [Fact]
    public void MenuSlidersSetAndSaveTheVolumesAndMuteSilencesAll()
    {
        // The file is written before the menu loads, so the first asserts expect 0.4 for music and
        // 0.6 for sounds.
        new ProgressContainer { settings = { audioMusicVolume = 0.4f, audioSoundsVolume = 0.6f } }.Save(Application.persistentDataPath);
        Load(Scenes.MenuIndex);
        AudioSource music = Find<AudioSource>("main_audio");
        Assert.Equal(0.4f, Find<Slider>("MusicVolume").value);
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(0.6f, AudioListener.volume);

        Find<Slider>("MusicVolume").value = 0.3f;
        Assert.Equal(0.3f, music.volume);
        Find<Slider>("SoundVolume").value = 0.5f;
        Click("Mute");
        Engine.Step();
        Assert.Equal(0, AudioListener.volume);
        Click("Play");
        Click("NewGame");

        // Reloading after Play and NewGame checks that mute and the changed volumes (0.3 music,
        // 0.5 sounds) survive the scene change.
        Load(Scenes.MenuIndex);
        Assert.Equal(0, AudioListener.volume);
        Click("UnMute");
        Engine.Step();
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.3f, Find<AudioSource>("main_audio").volume);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheInGameMusicSliderRulesTheMenuOneAndMusicAndRandomSoundsFollow()
    {
        Load(Scenes.Level1Index);
        AudioManager audio = null;
        AudioSource levelMusic = null, shot = null;
        AudioClip[] shots = { new AudioClip(), new AudioClip() };
        Engine.Build(() =>
        {
            audio = Scenes.Obj("AudioManager").AddComponent<AudioManager>();
            audio.sliderMusic = NewSlider("MusicSlider", audio.SetMusicVolume);
            audio.sliderMusicMenu = NewSlider("MusicSliderMenu", audio.SetMusicVolumeMenu);
            Scenes.Obj("main_audio").AddComponent<AudioSource>();
            GameObject g = Scenes.Obj("LevelMusic");
            levelMusic = g.AddComponent<AudioSource>();
            levelMusic.volume = 0.5f;
            g.AddComponent<Music>().musicSource = levelMusic;
            g = Scenes.Obj("Shot");
            shot = g.AddComponent<AudioSource>();
            g.AddComponent<RandomSound>().sounds = shots;
        });
        Engine.Step();
        audio.sliderMusic.value = 0.2f;
        Engine.Step();
        Assert.Equal(0.2f, audio.sliderMusicMenu.value);
        Assert.Equal(0.2f, Find<AudioSource>("main_audio").volume);
        // The level music started at 0.5, so at slider 0.2 it is expected at 0.5 × 0.2 = 0.1. The
        // check allows float rounding at three decimals.
        Assert.Equal(0.1f, levelMusic.volume, 3);
        Assert.Equal(0.2f, Game.instance.progressData.settings.audioMusicVolume);
        Assert.True(shot.isPlaying);
        Assert.Contains(shot.clip, shots);
        Assert.Empty(Debug.errors);
    }
}

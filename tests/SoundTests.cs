/*
 * Builds a SoundManager with a pool of three sources and then checks the whole playing path. It
 * covers the saved starting volume, clips played on free sources and cleared when they end, the
 * volume slider saving and applying its value, slow-motion and stopped pitch, music switching, and
 * the pitch of a one-shot pool.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : SceneTest
{
    [Fact]
    public void ClipsPlayOnFreePooledSourcesAndTheVolumePitchAndMusicFollowTheirCalls()
    {
        // The volume is saved before the build, so every pooled source and the slider start at
        // 0.4.
        SaveController.SaveVolume(0.4f);
        var punch = AudioClip.Create("Punch", 0.5f);
        var kick = AudioClip.Create("Kick", 0.5f);
        var songs = new[] { AudioClip.Create("Song 1", 60), AudioClip.Create("Song 2", 60) };
        SoundManager sound = null;
        Host.Build(() =>
        {
            var go = new GameObject("SoundManager", typeof(SoundHelper));
            go.GetComponent<SoundHelper>().Musics = songs;
            sound = go.AddComponent<SoundManager>();
            sound.sorcesCount = 3;
            sound.music = Level.Obj("Music", go, typeof(AudioSource)).GetComponent<AudioSource>();
            Level.Obj("Volume", null, typeof(Slider), typeof(SoundSlider));
        });
        Host.Frame();
        Assert.Equal(3, sound.workingSorces.Count);
        Assert.All(sound.workingSorces, s => Assert.Equal(0.4f, s.volume));
        Assert.Equal(0.4f, GameObject.Find("Volume").GetComponent<Slider>().value);

        sound.PlaySingle(punch);
        sound.RandomEffect(kick);
        Assert.Equal(new[] { "Punch", "Kick" }, sound.workingSorces.Take(2).Select(s => s.clip.name));
        Assert.True(sound.workingSorces[0].isPlaying);
        // Both clips last 0.5 s, so after 0.6 s no source holds a clip.
        Host.Run(0.6f);
        Assert.All(sound.workingSorces, s => Assert.Null(s.clip));

        var slider = GameObject.Find("Volume").GetComponent<Slider>();
        slider.value = 0.8f;
        slider.GetComponent<SoundSlider>().OnValueChanged();
        Assert.Equal(0.8f, SaveController.LoadVolume());
        Assert.All(sound.workingSorces, s => Assert.Equal(0.8f, s.volume));

        sound.SoundSlowmo(0.5f);
        Assert.All(sound.workingSorces, s => Assert.Equal(0.5f, s.pitch));
        sound.StopSoundEffect();
        // Stopping the effects sets their pitch to 0 but leaves the music at 1.
        Assert.All(sound.workingSorces, s => Assert.Equal(0, s.pitch));
        Assert.Equal(1, sound.music.pitch);
        sound.SwitchMusick(songs[0]);
        Assert.Same(songs[0], sound.music.clip);
        // Called without a clip, SwitchMusick goes from the first song to the second.
        sound.SwitchMusick();
        Assert.Same(songs[1], sound.music.clip);
        Assert.Same(sound.GetComponent<SoundHelper>(), SoundHelper.Instance);

        var oneShots = new GameObject("One Shots", typeof(OneShotPull));
        Level.Obj("Shot", oneShots, typeof(AudioSource));
        Host.Frame();
        // After one frame, the source under OneShotPull is found at pitch 0.5.
        Assert.Equal(0.5f, oneShots.GetComponentInChildren<AudioSource>().pitch);
    }
}

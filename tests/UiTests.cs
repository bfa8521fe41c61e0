/*
 * Checks the level's UI panels and helpers. This covers the pause panel fading in and freezing
 * time, and resume, restart and menu each leaving the pause. It also covers when the game over
 * panel shows ads, the blood colour panel recolouring every blood effect, and the dev overlay,
 * move and fade helpers and slow motion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests : LevelTest
{
    [Fact]
    public void PauseFadesInFreezesTimeAfterTheFadeAndResumeRestartAndMenuLeaveIt()
    {
        Timed();
        SceneManager.Register("Menu", () => new GameObject("Main Menu"));
        var ui = Object.FindObjectOfType<UI>();
        var pause = (GameObject)ui.Get("panelPause");
        // Pausing hides the joystick. Time keeps running during the fade, so at 0.15 s the scale
        // is still 1 with the panel partly opaque, and by 0.25 s time is frozen and effect pitches
        // are 0.
        ui.OnPause();
        Assert.Null(GameObject.Find("Joystick"));
        Host.Run(0.15f);
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(pause.GetComponent<Image>().color.a, 0.3f, 0.63f);
        Host.Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.All(SoundManager.instance.GetComponents<AudioSource>(), s => Assert.Equal(0, s.pitch));

        // Resume puts time, fixed step, pitches and joystick back at once; the panel itself hides
        // 0.3 s later.
        pause.GetComponent<PanelPause>().Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Assert.All(SoundManager.instance.GetComponents<AudioSource>(), s => Assert.Equal(1, s.pitch));
        Assert.NotNull(GameObject.Find("Joystick"));
        Host.Run(0.3f);
        Assert.False(pause.activeSelf);
        // Resuming 0.1 s into the fade must still end with time running, so the freeze due at the
        // end of the fade does not land after the resume.
        ui.OnPause();
        Host.Run(0.1f);
        pause.GetComponent<PanelPause>().Resume();
        Host.Run(0.3f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.activeSelf);

        ui.OnPause();
        Host.Run(0.3f);
        // Restart reloads map1 with a new UI and time running.
        pause.GetComponent<PanelPause>().Restart();
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.NotSame(ui, Object.FindObjectOfType<UI>());
        Assert.Equal("map1", SceneManager.GetActiveScene().name);

        Object.FindObjectOfType<UI>().OnPause();
        Host.Run(0.3f);
        ((GameObject)Object.FindObjectOfType<UI>().Get("panelPause")).GetComponent<PanelPause>().LoadMenu();
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Assert.Equal("Maps", MainMenu.startState);
    }

    [Fact]
    public void TheGameOverPanelRestartsOrGoesToTheMapsWithAdsBySessionCount()
    {
        Timed();
        SceneManager.Register("Menu", () => new GameObject("Main Menu"));
        PanelGameOver Panel() => ((GameObject)Object.FindObjectOfType<UI>().Get("panelGameOver")).GetComponent<PanelGameOver>();
        // The first two restarts show no ad, the third shows one, and going to the maps shows
        // another.
        Panel().Restart();
        Host.Frame();
        Panel().Restart();
        Host.Frame();
        Assert.Empty(Advertisement.shown);
        Panel().Restart();
        Host.Frame();
        Assert.Single(Advertisement.shown);
        Panel().LoadMaps();
        Host.Frame();
        Assert.Equal(2, Advertisement.shown.Count);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBloodPanelSlowsTimeAndGivesEveryBloodTwoColoursOfTheChosenSet()
    {
        Timed();
        // The open panel slows time to 0.02 and offers two colour sets, the second showing green.
        Object.FindObjectOfType<UI>().ShowPanelChangeColorBlood();
        Host.Frame();
        Assert.Equal(0.02f, Time.timeScale, 4);
        var panel = GameObject.Find("Panel Change Color Blood(Clone)");
        var buttons = panel.transform.Find("Buttons");
        Assert.Equal(2, buttons.childCount);
        Assert.Equal(Color.green, buttons.GetChild(1).GetChild(1).GetComponent<Image>().color);

        // Choosing the green set closes the panel and restores time. Each BloodType prefab then
        // gets two different start colours, both from the green set.
        buttons.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Assert.Null(GameObject.Find("Panel Change Color Blood(Clone)"));
        Assert.Equal(1, Time.timeScale);
        var green = new[] { Color.green, new Color(0, 0.5f, 0), Color.black };
        foreach (BloodType b in System.Enum.GetValues(typeof(BloodType)))
        {
            var color = Resources.Load<GameObject>("Blood/" + b).GetComponent<ParticleSystem>().main.startColor;
            Assert.Contains(color.colorMin, green);
            Assert.Contains(color.colorMax, green);
            Assert.NotEqual(color.colorMin, color.colorMax);
        }
    }

    [Fact]
    public void TheOverlayCountsTheLevelAndTheHelpersMoveFadeAndForceSlowMotion()
    {
        Timed();
        // After just over a second the dev overlay text shows a count of zero.
        Host.Run(1.1f);
        Assert.Contains("Убито 0", GameObject.Find("Dev Text").GetComponent<Text>().text);

        var image = GameObject.Find("Rage Fill").GetComponent<Image>();
        // Both helpers finish within 0.05 s; the one-second run lets them reach 100 on x and full
        // transparency.
        EffectsHelper.Move(image, new Vector3(100, 0, 0), 0.05f);
        EffectsHelper.SetTransparent(image, 1, 0, 0.05f);
        Host.Run(1);
        Assert.Equal(100, image.rectTransform.anchoredPosition.x, 1);
        Assert.Equal(0, image.color.a, 2);

        // While enableTimeScale is off, the helper holds time at 0.8. Turning it on applies its
        // time of 0.5, and disabling the component goes back to 0.8 without a frame.
        var helper = new GameObject("Slow Motion").AddComponent<TimeScaleHelper>().Set("time", 0.5f);
        Host.Frame();
        Assert.Equal(0.8f, Time.timeScale);
        helper.enableTimeScale = true;
        Host.Frame();
        Assert.Equal(0.5f, Time.timeScale);
        helper.enabled = false;
        Assert.Equal(0.8f, Time.timeScale);
    }
}

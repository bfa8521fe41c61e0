/*
 * Drives the main menu scene: state changes through animator triggers, back navigation, the paged
 * map list, map and endless loading, store links, focus and quit analytics, and the return to the
 * menu from another scene. Menu sets the start state before loading and registers small scenes
 * under the map names, so a load can be checked by the active scene's name.
 */
using System.Linq;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : LevelTest
{
    void Menu(string startState = "")
    {
        // The start state is static and set before Load. With a non-empty state the menu fires
        // that trigger and shows no intro clip.
        MainMenu.startState = startState;
        Load("Menu", Level.Menu);
        foreach (var name in new[] { "map1", "map8 Boss", "Map Endless" })
            SceneManager.Register(name, () => new GameObject(name + " loaded"));
    }

    static Button MapButton(int number) =>
        GameObject.Find("Pages").GetComponentsInChildren<Button>()[number - 1];

    [Fact]
    public void TheMenuChangesStatesGoesBackListsTheMapsInPagesAndStartsOneWithALoadingTip()
    {
        Menu();
        var menu = Object.FindObjectOfType<MainMenu>();
        var animator = GameObject.Find("Main Menu").GetComponent<Animator>();
        Assert.Null(GameObject.Find("Panel Loading"));
        Assert.NotNull(GameObject.Find("Intro Clip"));
        menu.ChangeState("Maps");
        Assert.True(animator.GetTrigger("Maps"));
        // Back depends on the animator's current state. From Shop it fires Shop->Maps, and from
        // Maps it fires Menu.
        animator.currentState = "Shop";
        menu.Back();
        Assert.True(animator.GetTrigger("Shop->Maps"));
        animator.currentState = "Maps";
        menu.Back();
        Assert.True(animator.GetTrigger("Menu"));

        var rows = Enumerable.Range(1, 3).Select(p => GameObject.Find("Page " + p).transform.Find("Rows").childCount);
        // Three pages hold two rows each. Only map 1 is interactable, and map 8 shows its number
        // with a second child turned on, which map 7's is not.
        Assert.Equal(new[] { 2, 2, 2 }, rows);
        Assert.True(MapButton(1).interactable);
        Assert.False(MapButton(2).interactable);
        Assert.Equal("8", MapButton(8).transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(MapButton(8).transform.GetChild(1).gameObject.activeSelf);
        Assert.False(MapButton(7).transform.GetChild(1).gameObject.activeSelf);

        // One second after moving to the next page, the scrollbar sits at 0.5.
        Object.FindObjectOfType<ManagerPanelMaps>().OnButtonNext(0);
        Host.Run(1);
        Assert.Equal(0.5f, GameObject.Find("Scrollbar").GetComponent<Scrollbar>().value, 2);

        MapButton(8).onClick.Invoke();
        var tips = GameObject.Find("Tips").transform;
        // Clicking map 8 turns on exactly one loading tip, and its scene is active a frame later.
        Assert.Single(Enumerable.Range(0, tips.childCount), i => tips.GetChild(i).gameObject.activeSelf);
        Host.Frame();
        Assert.Equal("map8 Boss", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnotherSceneOpensTheMenuOnItsStateAndTheMenuOpensLinksTheEndlessMapAndQuits()
    {
        Menu("Maps");
        Assert.True(GameObject.Find("Main Menu").GetComponent<Animator>().GetTrigger("Maps"));
        Assert.Null(GameObject.Find("Intro Clip"));
        var menu = Object.FindObjectOfType<MainMenu>();
        menu.OrbitJump();
        menu.FirstFlight();
        menu.StickmanAnnihilationII();
        // Each of the three link methods opens one store URL.
        Assert.Equal(3, Application.openedUrls.Count);
        Assert.All(Application.openedUrls, u => Assert.StartsWith("https://play.google.com/store/apps/details?id=com.", u));
        menu.LoadEndless();
        Host.Frame();
        Assert.Equal("Map Endless", SceneManager.GetActiveScene().name);

        Menu();
        // Losing focus sends the total-time event. Quitting sends the in-game time event and
        // resets the in-game total to 0.
        Host.Focus(false);
        Assert.Contains(GA_Wrapper.events, e => e.tier1 == "time_total 0");
        Host.Focus(true);
        Object.FindObjectOfType<MainMenu>().Quit();
        Assert.True(Application.quitRequested);
        Assert.Contains(GA_Wrapper.events, e => e.tier1 == "time_in_game 0");
        Assert.Equal(0, MainMenu.timeInGameTotal);
        // goMenu brings back the Menu scene after one frame.
        new GameObject("Back").AddComponent<GoInMeno>().goMenu();
        Application.quitRequested = false;
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}

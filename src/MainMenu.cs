/*
 * Runs the main menu scene. Start fires an animator trigger named by the static startState when
 * another scene has set it, which also skips the intro. It also binds the static showLoadingPanel,
 * so the static StartMap can show the loading panel before it loads a map scene. Back reads the
 * animator's current state to choose the next trigger. Play time is kept in minutes:
 * GetCurrentTime counts minutes from the start of the year, timeStartGame marks when the session
 * started, and GetTimeInGame moves the elapsed minutes into the saved total that Quit and focus
 * changes report through Analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
  public static string startState = string.Empty;

  /// <summary>
  /// The value is not cached: every read loads from SaveController and every write saves, so a +=
  /// does one load and one save.
  /// </summary>
  public static int timeInGameTotal
  {
    get { return SaveController.LoadTime(); }
    set { SaveController.SaveTime(value); }
  }

  [SerializeField]
  GameObject panelChangeColorBlood;
  [SerializeField]
  private GameObject panelMain;
  [SerializeField]
  private GameObject panelLoading;
  [SerializeField]
  private Animator animator;
  [SerializeField]
  private AnimationsLauncher animationsLauncher;

  private int hashShop;
  private int hashMaps;
  private int hashShopToMaps;

  public enum State
  {
    main,
    menu
  }

  static Action showLoadingPanel;

  void Start()
  {
    valuesEnable = HelperStateUI.valuesForMenu;

    hashShop = Animator.StringToHash("Shop");
    hashMaps = Animator.StringToHash("Maps");
    hashShopToMaps = Animator.StringToHash("Shop To Maps");

    // startState is static, so it keeps its value across scene loads; PanelGameOver.LoadMaps and
    // PanelPause.LoadMenu set it to "Maps" before they load the menu.
    if(startState != string.Empty)
    {
      ChangeState(startState);
      animationsLauncher.DisableIntro();
    }

    panelLoading.SetActive(false);
    // StartMap is static and calls this action, so it works only after the Start of some MainMenu
    // has run.
    showLoadingPanel = () => { panelLoading.SetActive(true); };
    timeStartGame = GetCurrentTime();
  }

  static int timeStartGame;  

  Dictionary<string, bool> valuesEnable;

  public void ChangeState(string state)
  {
    animator.SetTrigger(state);
  }

  public void Back()
  {
    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

    // From the Shop state Back goes to Maps, and from Maps or the Shop To Maps state it goes to
    // Menu; in any other state no trigger fires.
    if(stateInfo.shortNameHash == hashShop)
    {
      animator.SetTrigger("Shop->Maps");
      return;
    }

    if(stateInfo.shortNameHash == hashShopToMaps || stateInfo.shortNameHash == hashMaps)
    {
      animator.SetTrigger("Menu");
    }
  }

  public static void StartMap(string nameMap)
  {
    showLoadingPanel();
    SceneManager.LoadScene(nameMap);
  }

  public void OpenPanelChangeColorBlood()
  {
    Instantiate(panelChangeColorBlood, transform);
  }

  public void OrbitJump()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.TorlaRen.OrbitJump");
  }

  public void FirstFlight()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.VelsaNo.FirstFlight");
  }

  public void StickmanAnnihilationII()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.TorlaRen.StickmanAnnihilationII");
  }

  public void LoadEndless()
  {
    try
    {
      SceneManager.LoadScene("Map Endless");
    }
    catch (Exception)
    {
      Debug.Log("Нет Карты");
    }
  }

  public static void SetTimeStartGame()
  {
    timeStartGame = GetCurrentTime();
  }

  public static int GetCurrentTime()
  {
    var Date = DateTime.Now;
    // Example: day 2 at 03:15 gives (2*24+3)*60+15 = 3075.
    return (Date.DayOfYear * 24 + Date.Hour)*60 + Date.Minute;
  }

  /// <summary>
  /// Adds the session length to the saved total and moves timeStartGame to now, so a second call
  /// counts no minute twice.
  /// </summary>
  public static int GetTimeInGame()
  {
    int minutes = GetCurrentTime() - timeStartGame;
    timeInGameTotal += minutes;
    timeStartGame += minutes;
    return minutes;
  }

  public void Quit()
  {
    Application.Quit();
    Analytics.AddAnalEvent("time_in_game " + GetTimeInGame().ToString());
  }

  void OnApplicationFocus(bool focus)
  {
    if(!focus)
    {
      Analytics.AddAnalEvent("time_in_game " + GetTimeInGame().ToString() + " : " + Map.countStartMap.ToString());
      Analytics.AddAnalEvent("time_total " + timeInGameTotal.ToString());
    }

    else
    {
      // Regaining focus restarts the session clock, so time spent away is not added to the total.
      SetTimeStartGame();
    }
  }
}

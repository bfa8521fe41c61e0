/*
 * Runs the in-level interface. Awake hides the result panels and records the instance and the boss
 * healthbar. Start looks up the three spell buttons by name and stores them in static fields used
 * by the static Coldown. Listeners added in OnEnable and removed in OnDisable show the
 * level-completed panel, hide the colour button when the game starts, and send game over to the
 * normal panel or the endless panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI : MonoBehaviour
{
  [SerializeField]
  GameObject panelPause;
  [SerializeField]
  GameObject panelLevelCompleted;
  [SerializeField]
  private GameObject panelGameOver;
  [SerializeField]
  GameObject panelChangeColorBlood;

  [Header("Только для бесконеного уровня")]
  [SerializeField]
  private GameObject panelEndlessLevelOver;

  GameObject btnColorBlood;
  GameObject bossHealthbar;

  /// <summary>
  /// These fields are static, so they point at the buttons of the last UI whose Start ran.
  /// </summary>
  static SpellButton Btn_Weapon_Spell;
  static SpellButton Btn_Spell1;
  static SpellButton Btn_Spell2;
  static UI instance;

  void Awake()
  {
    panelLevelCompleted.SetActive (false);
    panelGameOver.SetActive (false);
    instance = this;
    bossHealthbar = transform.Find("HUD").Find("Healthbar Boss").gameObject;
  }

  void Start()
  {
    Btn_Weapon_Spell = GameObject.Find("Btn_Weapon_Spell").GetComponent<SpellButton>();
    Btn_Spell1       = GameObject.Find("Btn_Spell1").GetComponent<SpellButton>();
    Btn_Spell2       = GameObject.Find("Btn_Spell2").GetComponent<SpellButton>();

    btnColorBlood     = GameObject.Find("btn Change Color Blood");
  }
  public static void Coldown(string stateName)
  {
    // Names map to buttons with an offset: "Spell2" drives Btn_Spell1 and "Spell3" drives
    // Btn_Spell2, while any other name does nothing.
    if (stateName == "Weapon_Spell")
    {
      Btn_Weapon_Spell.ColDown();
    }
    if (stateName == "Spell2")
    {
      Btn_Spell1.ColDown();
    }
    if (stateName == "Spell3")
    {
      Btn_Spell2.ColDown();
    }
  }

  public void OnPause()
  {
    panelPause.SetActive(true);
  }

  void ShowPanelLevelCompleted()
  {
    panelLevelCompleted.SetActive(true);
  }

  public void ShowPanelChangeColorBlood()
  {
    Instantiate(panelChangeColorBlood, transform);
  }

  public void ShowPanelEndlessLevelOver()
  {
    Instantiate(panelEndlessLevelOver, transform);
  }

  public static void ShowBossHealthbar()
  {
    instance.bossHealthbar.SetActive(true);
  }

  void OnEnable()
  {
    EventSystem.StartListening(EventKey.LevelCompleted, ShowPanelLevelCompleted);
    EventSystem.StartListening(EventKey.StartGame, HideColorBlood);
    EventSystem.StartListening<string>(EventKey.GameOver, GameOver);
  }

  void OnDisable()
  {
    EventSystem.StopListening(EventKey.LevelCompleted, ShowPanelLevelCompleted);
    EventSystem.StopListening(EventKey.StartGame, HideColorBlood);
    EventSystem.StopListening<string>(EventKey.GameOver, GameOver);
  }

  void HideColorBlood()
  {
    btnColorBlood.SetActive(false);
  }

  void Update()
  {
    // The E key raises LevelCompleted, which this component answers with ShowPanelLevelCompleted.
    if(Input.GetKeyDown(KeyCode.E))
    {
      EventSystem.TriggerEvent(EventKey.LevelCompleted);
    }
  }

  void GameOver(string message)
  {
    // On maps where Map.IsInfinity is false the game-over panel shows the message; on the endless
    // map the message is not used.
    if(!Map.IsInfinity())
    {
      panelGameOver.GetComponent<PanelGameOver>().Show(message);
    }
    else
    {
      panelEndlessLevelOver.SetActive(true);
    }
  }
}

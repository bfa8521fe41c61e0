/*
 * Fires the animator trigger "On" each time DamageOnPlayer is raised and ignores the damage
 * amount; listening starts in OnEnable and stops in OnDisable.
 */
using UnityEngine;

public class PlayerDamageEffect : MonoBehaviour
{
  Animator animator;

  void EffectOn(float any)
  {
    animator.SetTrigger("On");
  }

  void OnEnable()
  {
    animator = GetComponent<Animator>();
    EventSystem.StartListening<float>(EventKey.DamageOnPlayer, EffectOn);
  }

  void OnDisable()
  {
    EventSystem.StopListening<float>(EventKey.DamageOnPlayer, EffectOn);
  }
}

/*
 * Holds inspector links to a weapon's Animator and a spell object.
 */
using UnityEngine;

public class WeaponCluster : MonoBehaviour
{

    public Animator WeaponAnimator;

    public GameObject Spell;
}

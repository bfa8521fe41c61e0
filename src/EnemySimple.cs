/*
 * A plain Enemy that adds nothing and uses all of the base class behaviour.
 */
using UnityEngine;

public class EnemySimple : Enemy
{

}

/*
 * Trigger zone that calls Stun(5.8) on the player when it enters and, each physics step it stays,
 * Blowing with 1 unless the player is left of the boss, then -1.
 */
using UnityEngine;

public class SandWaveHelper : MonoBehaviour
{
    private Player player;
    private BossGolemDesert boss;
    private void Start()
    {
        player = FindObjectOfType<Player>();
        boss = FindObjectOfType<BossGolemDesert>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            player.Stun(5.8f );
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            player.Blowing(Mathf.Sign(player.transform.position.x - boss.transform.position.x));
        }
    }
}

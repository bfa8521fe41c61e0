using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays as a person would: drags the on-screen joystick towards the nearest enemy in the arena and,
/// once close and facing it, lets go and taps the attack button.
/// </summary>
public class Autoplay : MonoBehaviour
{
    public float attackEvery = 0.6f;
    float nextAttack;

    void Update()
    {
        var player = FindObjectOfType<Player>();
        var joystick = FindObjectOfType<InputJoystick>();
        var arena = GameObject.Find("Battleground");
        if (!player || !joystick || !arena) return;

        Transform target = null;
        foreach (Transform enemy in arena.transform)
            if (!target || Mathf.Abs(enemy.position.x - player.transform.position.x) < Mathf.Abs(target.position.x - player.transform.position.x))
                target = enemy;

        var touch = new PointerEventData();
        if (!target) { joystick.OnPointerUp(touch); return; }
        float dx = target.position.x - player.transform.position.x;
        if (Mathf.Abs(dx) > 1.5f || (dx > 0) != player.IsRightFace())
        {
            touch.position = joystick.transform.position + new Vector3(Mathf.Sign(dx) * 100, 0, 0);
            joystick.OnDrag(touch);
            return;
        }
        joystick.OnPointerUp(touch);
        if (Time.time >= nextAttack)
        {
            GameObject.Find("btnAttack").GetComponent<Button>().onClick.Invoke();
            nextAttack = Time.time + attackEvery;
        }
    }
}

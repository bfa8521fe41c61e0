/*
 * Runs the player through input and damage on the timed map. A joystick drag moves and turns it,
 * and the jump button sets upward velocity and the jump trigger. Damage events lower health, which
 * then recovers a little, and lethal damage ends in the game over panel with the weapon disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : LevelTest
{
    [Fact]
    public void TheJoystickMovesAndTurnsThePlayerWhoJumpsTakesHitsAndDiesIntoGameOver()
    {
        Timed();
        var joystick = Object.FindObjectOfType<InputJoystick>();
        Host.Run(0.5f);
        var ui = Object.FindObjectOfType<UI>();
        // StartGame fires while the UI component is off, and the blood colour button is still
        // there afterwards. Once the UI is back and the player has been dragged, the button is
        // gone.
        ui.enabled = false;
        EventSystem.TriggerEvent(EventKey.StartGame);
        Assert.NotNull(GameObject.Find("btn Change Color Blood"));
        ui.enabled = true;
        // Dragging 100 to the right for half a second moves the player to around x 4. Dragging
        // left turns it to 180° yaw, and releasing stops it on the next frame.
        joystick.OnDrag(new PointerEventData { position = joystick.transform.position + new Vector3(100, 0, 0) });
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("btn Change Color Blood"));
        Assert.InRange(player.transform.position.x, 3.5f, 4.5f);
        joystick.OnDrag(new PointerEventData { position = joystick.transform.position + new Vector3(-100, 0, 0) });
        Host.Frame();
        Assert.Equal(180, player.transform.eulerAngles.y, 3);
        joystick.OnPointerUp(new PointerEventData());
        float stopped = player.transform.position.x;
        Host.Frame();
        Assert.Equal(stopped, player.transform.position.x);

        GameObject.Find("btnJump").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(12, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(player.GetComponent<Animator>().GetTrigger("Jump"));

        // 11 damage is expected to leave about 90 and to fire the damage effect. Two seconds later
        // health is about 91.
        EventSystem.TriggerEvent(EventKey.DamageOnPlayer, 11f);
        Assert.Equal(90, playerStats.healtPoint, 0);
        Assert.True(GameObject.Find("Damage Effect").GetComponent<Animator>().GetTrigger("On"));
        Host.Run(2);
        Assert.Equal(91, playerStats.healtPoint, 1);

        // 500 damage brings health to 0, not below, and triggers death.
        EventSystem.TriggerEvent(EventKey.DamageOnPlayer, 500f);
        Assert.Equal(0, playerStats.healtPoint);
        Assert.True(player.GetComponent<Animator>().GetBool("Death"));
        Assert.True(GameObject.Find("Panel Game Over").activeSelf);
        Assert.Equal("GAME OVER", GameObject.Find("Message").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(player.currentWeapon.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(player.currentWeapon.GetWeaponSprite());
    }
}

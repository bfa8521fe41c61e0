/*
 * Passes the joystick's horizontal value to Player.Move every frame unless
 * FinishingSystem.globalEpic is set, and to Player.Jump when Jumping is called.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerInput : MonoBehaviour
{
  Player player;
  bool isJumping = false;

  float speed;

  void Awake()
  {
    player = GetComponent<Player>();
  }

  void Update()
  {
    if (!isJumping)
    {
      isJumping = Input.GetButtonDown("Jump");
    }

    float direction = MovingController();

    if(!FinishingSystem.globalEpic)
    {
      player.Move(direction);
    }
  }

  public float MovingController()
  {
    return InputJoystick.getHorizontal;
  }

  public void Jumping()
  {
    player.Jump(MovingController());
  }
}

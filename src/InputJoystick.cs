/*
 * Turns a drag on the on-screen pad into a horizontal input from -1 to 1 and moves the handle with
 * it. The input is static, so it is shared by every joystick instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen joystick: like ScrollShop, on the horizontal axis. getHorizontal is the last input, -1 to 1.
/// </summary>
public class InputJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
  Image arrowsImg;
  Image joystickImg;

  static Vector2 inputVector;

  [SerializeField]
  float kScroll = 1.8f;
  [SerializeField]
  float bro = 0.3f;

  public static float getHorizontal
  {
    get { return inputVector.x; }
  }

  void Start()
  {
    arrowsImg = GetComponent<Image>();
    joystickImg = transform.GetChild(0).GetComponent<Image>();
  }

  public virtual void OnDrag(PointerEventData ped)
  {
    Vector2 pos;
    // Worked example: a pad 200 wide with bro 0.3 gives size 60. A point at local x 15 gives 15/60
    // × 2 = 0.5, so the handle moves to 0.5 × 60 / 1.8 ≈ 16.7.
    float size = arrowsImg.rectTransform.rect.width*bro;
    if (RectTransformUtility.ScreenPointToLocalPointInRectangle(arrowsImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
    {
      pos.x = pos.x / (size);

      inputVector = new Vector2(pos.x*2, 0);
      inputVector.x = Mathf.Clamp(inputVector.x, -1, 1);

      joystickImg.rectTransform.anchoredPosition = new Vector2(inputVector.x * (size/kScroll), 0);
    }
  }

  public virtual void OnPointerDown(PointerEventData ped)
  {
    OnDrag(ped);
  }

  public virtual void OnPointerUp(PointerEventData ped)
  {
    inputVector = Vector2.zero;
  }
}

/*
 * Turns a vertical drag on the image into a value from -1 to 1 and moves the child knob to match;
 * pointer down acts as a drag and pointer up sets the value to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollShop : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
  Image arrowsImg;
  Image joystickImg;

  Vector2 inputVector;

  [SerializeField]
  float kScroll = 1.8f;
  [SerializeField]
  float bro = 0.3f;

  void Start()
  {
    arrowsImg = GetComponent<Image>();
    joystickImg = transform.GetChild(0).GetComponent<Image>();
  }

  public virtual void OnDrag(PointerEventData ped)
  {
    Vector2 pos;
    float size = arrowsImg.rectTransform.rect.height*bro;
    if (RectTransformUtility.ScreenPointToLocalPointInRectangle(arrowsImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
    {
      // Example: a height of 200 and bro of 0.3 give size 60; a touch at y 15 gives 0.5, placing
      // the knob at 0.5 * 60 / 1.8, about 16.7.
      pos.y = pos.y / (size);

      inputVector = new Vector2(0, pos.y*2);
      inputVector.y = Mathf.Clamp(inputVector.y, -1, 1);

      joystickImg.rectTransform.anchoredPosition = new Vector2(0, inputVector.y * (size/kScroll));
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

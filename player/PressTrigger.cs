using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The press button's event trigger: pointer down and up call the press's IDwon and IUp.
/// </summary>
public class PressTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject press;

    public void OnPointerDown(PointerEventData eventData)
    {
        press.SendMessage("IDwon");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        press.SendMessage("IUp");
    }
}

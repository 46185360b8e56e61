/*
 * Reports whether a pointer is held on this UI element: switchColor is true from pointer down to
 * pointer up and is returned by SwitchColorInput.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftTouchInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool switchColor;

    private void Awake()
    {
        switchColor = false;
    }

    public void OnPointerDown(PointerEventData data)
    {
        switchColor = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        switchColor = false;
    }

    public bool SwitchColorInput()
    {
        return switchColor;
    }
}

/*
 * Tracks whether a pointer is pressed on this UI element: it is set on pointer down and cleared on
 * pointer up. PlayerMotor polls Jump every frame and does its own press-edge detection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RightTouchInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool touched;

    #region Awake()
    public void Awake()
    {
        touched = false;
    }
    #endregion

    #region IPointerDownHandler Implementation
    public void OnPointerDown(PointerEventData data)
    {
        touched = true;
    }
    #endregion

    #region IPointerUpHandler Implementation
    public void OnPointerUp(PointerEventData data)
    {
        touched = false;
    }
    #endregion

    #region Jump()
    public bool Jump()
    {
        return touched;
    }
    #endregion
}

// Stand-ins for two store plug-ins: the on-screen joystick (ETCJoystick: its events, its thumb as child
// 0, and Press/Drag/Release for the host's finger) and a camera colour filter (only switched on and off).
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent onTouchStart = new UnityEvent();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onTouchUp = new UnityEvent();

    public void Press() => onTouchStart.Invoke();

    /// <summary>Moves the thumb to that offset from the stick's centre.</summary>
    public void Drag(Vector2 offset)
    {
        transform.GetChild(0).localPosition = offset;
        onMove.Invoke(offset);
    }

    public void Release()
    {
        transform.GetChild(0).localPosition = Vector3.zero;
        onTouchUp.Invoke();
    }
}

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour { }

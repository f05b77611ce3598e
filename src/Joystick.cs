using UnityEngine;

/// <summary>
/// The on-screen stick. JoystickEvent places it under a new touch in the lower left and calls
/// JoystickAdjust; while that finger moves, position runs from -1 to 1 on each axis.
/// </summary>
public class Joystick : MonoBehaviour
{
    public Vector2 position;
    /// <summary>
    /// How far, in pixels, the knob can leave the centre.
    /// </summary>
    public float radius = 50f;

    private GUITexture knob;
    private Vector2 center;
    private bool isHeld;

    public void JoystickAdjust()
    {
        knob = GetComponent<GUITexture>();
        Rect r = knob.pixelInset;
        center = new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
        position = Vector2.zero;
        isHeld = true;
    }

    public void ResetJoystick()
    {
        position = Vector2.zero;
        isHeld = false;
        MoveKnob(Vector2.zero);
    }

    void Update()
    {
        if (!isHeld)
        {
            return;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase != TouchPhase.Moved && t.phase != TouchPhase.Stationary)
            {
                continue;
            }
            Vector2 offset = t.position - center;
            if (offset.magnitude > radius)
            {
                offset = offset / offset.magnitude * radius;
            }
            position = offset / radius;
            MoveKnob(offset);
        }
    }

    void MoveKnob(Vector2 offset)
    {
        if (knob == null)
        {
            return;
        }
        Rect r = knob.pixelInset;
        r.x = center.x + offset.x - r.width * 0.5f;
        r.y = center.y + offset.y - r.height * 0.5f;
        knob.pixelInset = r;
    }
}

// Stand-in for the FingerGestures input library: turns touch and mouse drags into DragGesture events.
using System;
using UnityEngine;

public class DragGesture
{
    /// <summary>Where the finger is now, in screen pixels.</summary>
    public Vector2 Position;
    /// <summary>How far it moved since the last event.</summary>
    public Vector2 DeltaMove;
}

/// <summary>Sits in the scene and raises OnFingerMove for every moving touch, and for the mouse while its button is held.</summary>
public class FingerGestures : MonoBehaviour
{
    public static event Action<DragGesture> OnFingerMove;
    Vector3 lastMouse;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Moved) Raise(t.position, t.deltaPosition);
        }
        if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && Input.mousePosition != lastMouse)
            Raise(Input.mousePosition, Input.mousePosition - lastMouse);
        lastMouse = Input.mousePosition;
    }

    static void Raise(Vector2 position, Vector2 delta)
    {
        if (OnFingerMove != null) OnFingerMove(new DragGesture { Position = position, DeltaMove = delta });
    }
}

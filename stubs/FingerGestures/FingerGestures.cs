// A small replacement for the FingerGestures plug-in: the finger-down event, raised by the host when a finger (the mouse) goes down.
using UnityEngine;

public static class FingerGestures {
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public static event FingerDownEventHandler OnFingerDown;

    public static void FingerDown(int fingerIndex, Vector2 fingerPos) {
        Input.mousePosition = fingerPos;
        if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos);
    }
}

// A small replacement for the FingerGestures plug-in: the base of its toolbox gestures, which send their message to their object.
using UnityEngine;

// The toolbox's gesture events hand on the component that raised them.
public delegate void EventHandler<T>(T sender);

public class TBComponent : MonoBehaviour {
    public class Message {
        public bool enabled = true;
        public string methodName;
        public Message(string methodName) { this.methodName = methodName; }
    }

    public int FingerIndex { get; protected set; }
    public Vector2 FingerPos { get; protected set; }

    protected void Send(Message message) {
        if (message.enabled) gameObject.SendMessage(message.methodName, this);
    }
}

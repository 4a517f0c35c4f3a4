// Stand-in for Unity's UI: texts, images and buttons, clicked by the host.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour, IPointerClickHandler {
        public class ButtonClickedEvent {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
        /// <summary>
        /// This stub runs onClick on every click, unlike Unity's Button, which ignores clicks that
        /// are not from the left button or come while it is inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();

        // Listeners added at run time are not copied, as in Unity.
        internal override Component Copy() {
            Button b = (Button)base.Copy();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }
}

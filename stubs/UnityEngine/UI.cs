// Stand-in for the Unity engine's UI (UnityEngine.UI) and UnityEvent: components that keep their
// values; nothing is drawn. A button is pressed by calling onClick.Invoke(). Not Unity's code; only
// the members this project calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        [SerializeField]
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() {
            foreach (UnityAction call in calls.ToArray()) {
                call();
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        [SerializeField]
        private Color m_Color = Color.white;
        public bool raycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MaskableGraphic : Graphic {
    }

    public class Text : MaskableGraphic {
        public string text = "";
        public int resizeTextMaxSize = 40;
    }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

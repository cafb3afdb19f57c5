// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, CanvasScaler, ScrollRect), its events
// (UnityEngine.Events) and its EventSystem (UnityEngine.EventSystems). They hold state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(l => l(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }

    // Each frame that its content has moved, onValueChanged fires; a drag let go goes on moving with a
    // velocity that slows each frame, as in Unity.
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
        Vector2 previous;

        /// <summary>
        /// Content moves without bounds here; Unity's ScrollRect, Elastic by default, pulls its
        /// content back within the viewport, which this stub never does.
        /// </summary>
        void LateUpdate()
        {
            const float dt = Engine.FrameTime;
            if (Engine.drag is Vector2 delta)
            {
                content.anchoredPosition += delta;
                velocity = Vector2.Lerp(velocity, delta / dt, dt * 10f);
            }
            else if (velocity != Vector2.zero)
            {
                content.anchoredPosition += velocity * dt;
                velocity *= (float)Math.Pow(0.135, dt);
                if (Math.Abs(velocity.x) < 1f && Math.Abs(velocity.y) < 1f) velocity = Vector2.zero;
            }
            if (content.anchoredPosition != previous) onValueChanged.Invoke(content.anchoredPosition);
            previous = content.anchoredPosition;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject;

        void Awake() => current = this;
    }
}

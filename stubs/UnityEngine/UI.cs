// Stand-in for the Unity engine (not the engine itself): the UI components and the event system's
// selection. Nothing is drawn; each keeps the values set on it.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Image : MonoBehaviour
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            private Action _listeners;

            public void AddListener(Action call) { _listeners += call; }

            public void Invoke() { _listeners?.Invoke(); }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Makes this button the current event system's selection.
        /// </summary>
        public void Select()
        {
            // Sets the selection directly, so no select or deselect events fire and a missing
            // EventSystem.current throws; Unity's Select does nothing when there is no current
            // event system.
            EventSystems.EventSystem.current.currentSelectedGameObject = gameObject;
        }
    }

    public class RectOffset
    {
        public int left;
        public int right;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [field: SerializeField] public Constraint constraint { get; set; }
        [field: SerializeField] public int constraintCount { get; set; } = 2;
        [field: SerializeField] public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        [field: SerializeField] public Vector2 spacing { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; internal set; }

        private void OnEnable()
        {
            current = this;
        }
    }
}

// Stand-in for Unity UI (UnityEngine.UI and UnityEngine.EventSystems), part of the Unity engine,
// which can't run here: the graphics that the plug-ins read and write, and the event system's
// raycast that finds what lies under the pointer.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.UI
{
    // What the event system's raycast can hit.
    public class Graphic : Component
    {
        public Color color;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Text = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current { get; private set; }

        private void Awake()
        {
            current = this;
        }

        // Lists front to back, the latest created first, each active graphic whose screen
        // rectangle holds the pointer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            for (int i = GameObject.All.Count - 1; i >= 0; i--)
            {
                GameObject go = GameObject.All[i];
                if (!go.activeInHierarchy || go.GetComponent<UI.Graphic>() == null) continue;
                if (((RectTransform)go.transform).Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

// Stand-in for TextMeshPro (TMPro), the engine's text package, which can't run here: the text
// that the plug-ins read and write, with a plain measure of its height.
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        protected string m_text = "";
        public float fontSize = 36;

        public string text
        {
            get { return m_text; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_text = value; }
        }

        // Stores the text as the setter does, without going through it.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetText(string text)
        {
            m_text = text;
        }

        // One line height of 1.2 times the font size for each line of text.
        public float preferredHeight
        {
            get { return string.IsNullOrEmpty(m_text) ? 0 : m_text.Split('\n').Length * fontSize * 1.2f; }
        }

        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        public TextAlignmentOptions alignment;
        public bool enableWordWrapping;
    }

    public enum TextAlignmentOptions { TopLeft }
}

// Stand-in for TextMesh Pro: a 3D text component keeping its text, colour, direction and font for the screen dump.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TextMeshPro : MonoBehaviour, StandIn.IVisible
    {
        [SerializeField] private string _text = string.Empty;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _isRightToLeftText;
        [SerializeField] private TMP_FontAsset _font;

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool isRightToLeftText
        {
            get { return _isRightToLeftText; }
            set { _isRightToLeftText = value; }
        }

        public TMP_FontAsset font
        {
            get { return _font; }
            set { _font = value; }
        }

        public string Describe()
        {
            return string.IsNullOrEmpty(_text) || _color.a <= 0f ? null : _font == null ? _text : _text + " | font " + _font.name;
        }
    }
}

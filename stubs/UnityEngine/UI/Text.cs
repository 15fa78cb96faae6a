// Stand-in for UnityEngine.UI.Text: keeps its text and shows it in the screen dump.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour, StandIn.IVisible
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }

        public string Describe() => m_Text;
    }
}

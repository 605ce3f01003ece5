// Stand-in for Unity's rendering components used by the UI: LineRenderer (keeps its points), Canvas and
// CanvasGroup. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class LineRenderer : Component
    {
        [SerializeField] private Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        /// <summary>Resizing keeps the points that fit.</summary>
        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        protected internal override string Describe()
        {
            return "LineRenderer positionCount=" + m_Positions.Length;
        }
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>While enabled with blocksRaycasts off, pointer commands don't reach the objects under it.</summary>
    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;

        protected internal override string Describe()
        {
            return "CanvasGroup blocksRaycasts=" + StandIn.UiCommands.Flag(blocksRaycasts);
        }
    }
}

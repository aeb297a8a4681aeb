// Stand-in for Unity's Rect (part of the engine's maths types): a 2D rectangle by position and size,
// with edge properties (setting an edge keeps the opposite one) and Contains.
using System;

namespace UnityEngine
{
    /// <summary>
    /// ToString is not overridden and == is not defined here, unlike Unity, whose Rect prints its
    /// position and size and compares with ==.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        private float m_x;
        private float m_y;
        private float m_width;
        private float m_height;

        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }

        public float xMin { get { return m_x; } set { float max = xMax; m_x = value; m_width = max - m_x; } }
        public float yMin { get { return m_y; } set { float max = yMax; m_y = value; m_height = max - m_y; } }
        public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
        public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

        public Vector2 center { get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); } }

        public void Set(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }
}

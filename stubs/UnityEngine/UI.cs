// Stand-in for the Unity engine's UI components (UnityEngine.UI), written from this project's callers:
// they hold their values and draw nothing. Not the engine's code.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class ScrollRect : Behaviour
    {
        public Scrollbar verticalScrollbar;
    }

    public class Scrollbar : Behaviour
    {
        float position;

        public float value
        {
            get { return position; }
            set { position = Math.Clamp(value, 0, 1); }
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize, spacing;
    }
}

// A stand-in for the Unity engine: renderers, text meshes and the art they would draw. Nothing is
// drawn; each keeps what the game sets on it (sprite, colour, text, sorting) for the player's
// `screen` and the tests to read.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_material;

        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
        public bool castShadows = true;
        public bool receiveShadows = true;

        /// <summary>The renderer's own material instance, made on first read as in Unity.</summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
        }

        /// <summary>The world box: a blank is a one unit square scaled by the transform; a text
        /// mesh's box follows its text (see TextMesh.LocalSize).</summary>
        public Bounds bounds
        {
            get
            {
                TextMesh text = gameObject.GetComponent<TextMesh>();
                if (text == null)
                {
                    return new Bounds(transform.position, transform.lossyScale);
                }
                Vector3 scale = transform.lossyScale;
                Vector2 size = text.LocalSize;
                Vector3 worldSize = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f);
                int column = (int)text.anchor % 3;
                int row = (int)text.anchor / 3;
                Vector3 center = transform.position + new Vector3((1 - column) * 0.5f * worldSize.x, (row - 1) * 0.5f * worldSize.y, 0f);
                return new Bounds(center, worldSize);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A line between two points; it keeps them, their width and colours.</summary>
    public class LineRenderer : Renderer
    {
        internal readonly Vector3[] positions = new Vector3[2];
        internal float startWidth;
        internal float endWidth;
        internal Color startColor;
        internal Color endColor;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor;
        public TextAlignment alignment;

        /// <summary>The text's size before scaling, by plain font metrics: a line is
        /// characterSize x fontSize / 10 high (a font size of 0 is the font's own, 16), a
        /// character half as wide.</summary>
        internal Vector2 LocalSize
        {
            get
            {
                string[] lines = (text ?? "").Split('\n');
                int longest = 0;
                foreach (string line in lines)
                {
                    longest = Mathf.Max(longest, line.Length);
                }
                float lineHeight = characterSize * (fontSize == 0 ? 16 : fontSize) * 0.1f;
                return new Vector2(longest * lineHeight * 0.5f, lines.Length * lineHeight);
            }
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public int renderQueue;
    }

    public class Shader : Object
    {
        /// <summary>No GPU: nothing to warm up.</summary>
        public static void WarmupAllShaders()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }
}

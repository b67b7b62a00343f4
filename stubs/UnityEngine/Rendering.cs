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

        /// <summary>The world box of a blank, one unit square scaled by the transform.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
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
        public readonly Vector3[] positions = new Vector3[2];
        public float startWidth;
        public float endWidth;
        public Color startColor;
        public Color endColor;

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
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public int renderQueue;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color")
            {
                color = value;
            }
        }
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
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, Vector3.one); }
        }
    }

    public class Font : Object
    {
    }
}

// Stand-in for the engine's rendering (UnityEngine): nothing is drawn; sprites have bounds, render targets are pixel buffers.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the real screen or window size in
        /// pixels.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var gameObject in UnityStub.Engine.Objects)
                {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        /// <summary>
        /// Treats the camera as orthographic and unrotated, scaling by orthographicSize and the
        /// fixed screen aspect, while Unity applies the camera's full projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var origin = transform.position;
            return new Vector3(origin.x + (position.x / Screen.width - 0.5f) * 2 * HalfWidth,
                origin.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, origin.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var origin = transform.position;
            return new Vector3(((position.x - origin.x) / (2 * HalfWidth) + 0.5f) * Screen.width,
                ((position.y - origin.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - origin.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public Material material
        {
            get { return _material ?? (_material = new Material(null)); }
            set { _material = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var scale = transform.lossyScale;
                var size = Vector3.Scale(sprite.bounds.size, scale);
                return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, scale),
                    new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)));
            }
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
            return new Sprite {bounds = new Bounds(center, size), name = texture.name};
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader {name = name};
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            name = shader == null ? "Default-Material" : shader.name;
        }

        public Texture mainTexture { get; set; }

        public int passCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Draws nothing and always reports success here, with passCount fixed at one, while Unity
        /// activates the given pass for rendering.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }

        public void SetFloat(string property, float value)
        {
            _floats[property] = value;
        }

        public bool HasProperty(string property)
        {
            return _floats.ContainsKey(property);
        }

        public float GetFloat(string property)
        {
            float value;
            return _floats.TryGetValue(property, out value) ? value : 0;
        }
    }

    public class Texture : Object
    {
        internal Color[] Pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        internal void Fill(int x0, int y0, int x1, int y1, Color color)
        {
            for (var y = System.Math.Max(y0, 0); y < System.Math.Min(y1, height); y++)
            {
                for (var x = System.Math.Max(x0, 0); x < System.Math.Min(x1, width); x++) Pixels[y * width + x] = color;
            }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
        }

        /// <summary>
        /// Out-of-range coordinates are not clamped or repeated here as Unity does by the texture's
        /// wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            return Pixels[y * width + x];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var active = RenderTexture.active;
            if (active == null) return;
            for (var y = 0; y < (int) source.height; y++)
            {
                for (var x = 0; x < (int) source.width; x++)
                {
                    int sx = (int) source.x + x, sy = (int) source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < active.width && sy < active.height && dx < width && dy < height)
                        Pixels[dy * width + dx] = active.Pixels[sy * active.width + sx];
                }
            }
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Compress(bool highQuality)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
        }
    }

    public static class GL
    {
        public const int QUADS = 7;
        private static readonly List<Vector3> Vertices = new List<Vector3>();
        private static Color _color = UnityEngine.Color.white;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            var target = RenderTexture.active;
            if (clearColor && target != null) target.Fill(0, 0, target.width, target.height, backgroundColor);
        }

        public static void Begin(int mode)
        {
            Vertices.Clear();
        }

        public static void Color(Color color)
        {
            _color = color;
        }

        public static void TexCoord2(float x, float y)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
            Vertices.Add(new Vector3(x, y, z));
        }

        /// <summary>
        /// Each group of four vertices fills its axis-aligned bounding box, read as 0 to 1 of the
        /// active target, with the colour set last; texture coordinates and per-vertex colours are
        /// ignored, while Unity draws the actual quads.
        /// </summary>
        public static void End()
        {
            var target = RenderTexture.active;
            for (var i = 0; target != null && i + 3 < Vertices.Count; i += 4)
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                for (var j = i; j < i + 4; j++)
                {
                    minX = System.Math.Min(minX, Vertices[j].x);
                    maxX = System.Math.Max(maxX, Vertices[j].x);
                    minY = System.Math.Min(minY, Vertices[j].y);
                    maxY = System.Math.Max(maxY, Vertices[j].y);
                }
                target.Fill((int) System.Math.Round(minX * target.width), (int) System.Math.Round(minY * target.height),
                    (int) System.Math.Round(maxX * target.width), (int) System.Math.Round(maxY * target.height), _color);
            }
            Vertices.Clear();
        }
    }
}

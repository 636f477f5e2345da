// Stand-in for the Unity engine's rendering: nothing is drawn. Camera maps screen and world points
// for an orthographic view; sprites, textures and renderers keep their state, with bounds from the
// sprite size (100 pixels a unit) and the transform. PNGs go through StbImageSharp/StbImageWriteSharp.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderTextureReadWrite { Linear = 1 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>RGBA bytes, rows from the bottom up as Unity keeps them.</summary>
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Copies from the active render target; nothing is rendered, so it reads blank pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Both arguments are ignored and the whole texture is cleared, whereas Unity copies
            // just the source rectangle to the given destination offset.
            for (int i = 0; i < pixels.Length; i++) pixels[i] = 0;
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var flipped = new byte[pixels.Length];
            int row = width * 4;
            for (int y = 0; y < height; y++) System.Array.Copy(pixels, y * row, flipped, (height - 1 - y) * row, row);
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(flipped, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            pixels = new byte[width * height * 4];
            int row = width * 4;
            for (int y = 0; y < height; y++) System.Array.Copy(image.Data, y * row, pixels, (height - 1 - y) * row, row);
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot keeps the normalized value passed to Create, which the bounds below use,
        /// whereas Unity's Sprite.pivot reports the pivot in pixels within the rect.
        /// </summary>
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : string.Empty };
        }

        /// <summary>In world units at 100 pixels a unit, centred on the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / 100f, rect.height / 100f, 0.2f);
                var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
                return new Bounds(center, size);
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                var size = new Vector3(System.Math.Abs(local.size.x * scale.x), System.Math.Abs(local.size.y * scale.y), local.size.z);
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            // The camera's rotation is ignored and only its position offsets the view, unlike
            // Unity, which maps through the camera's full transform.
            float x = eye.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = eye.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Vector3(x, y, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float x = ((position.x - eye.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width;
            float y = ((position.y - eye.y) / (2f * orthographicSize) + 0.5f) * Screen.height;
            return new Vector3(x, y, position.z - eye.z);
        }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }
    }
}

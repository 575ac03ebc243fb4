// Stand-in for Unity's art and rendering types, which draw nothing here: Material, textures,
// Sprite, Camera, Canvas, CanvasGroup, and Animator (states with a normalised time that grows
// with time and speed; a state lasts 1 s).
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        DXT1 = 10
    }

    public class Texture2D : Texture
    {
        byte[] data;

        Texture2D() : this(2, 2, TextureFormat.RGB24, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>Keeps the bytes; no decoding, so the size stays a placeholder.</summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            return true;
        }

        public byte[] EncodeToJPG()
        {
            // Returns the bytes given to LoadImage unchanged, or else a fixed four-byte array.
            // Unity encodes the texture's own pixels, so ReadPixels and Apply change nothing in
            // what this returns.
            return data ?? new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.name = texture.name;
            return sprite;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public void Render()
        {
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Animation : Behaviour
    {
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            return name == stateName;
        }
    }

    public class Animator : Behaviour
    {
        string state;
        float normalized;
        float speedValue = 1f;
        float since;

        public float speed
        {
            get { return speedValue; }
            set { Advance(); speedValue = value; }
        }

        void Advance()
        {
            // At speed 2, 0.75 s of scaled time adds 1.5 here. Unity would divide by the length of
            // the state's clip.
            normalized += (Time.time - since) * speedValue;
            since = Time.time;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            normalized = normalizedTime;
            since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.stateName = state;
            info.normalizedTime = normalized;
            return info;
        }
    }
}

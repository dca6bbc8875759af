// Stand-in for the game engine's built-in components and assets: plain data where the scripts only set values, orthographic cameras, box colliders, audio.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        internal bool ownsMaterial;

        /// <summary>As in the engine, reading the material gives this renderer its own copy of a shared one.</summary>
        public Material material
        {
            get
            {
                if (m_material == null) m_material = new Material();
                else if (!ownsMaterial) m_material = new Material(m_material);
                ownsMaterial = true;
                return m_material;
            }
            set { m_material = value; ownsMaterial = false; }
        }

        /// <summary>What the host shows: the texture's name, else the material's.</summary>
        public string Shows
        {
            get { return m_material == null ? string.Empty : m_material.mainTexture != null ? m_material.mainTexture.name : m_material.name; }
        }

        /// <summary>The material's red, green and blue, as " (r, g, b)", when they aren't white.</summary>
        public string ShowsColor
        {
            get
            {
                if (m_material == null || new Color(m_material.color.r, m_material.color.g, m_material.color.b) == Color.white) return string.Empty;
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#}, {2:0.#})", m_material.color.r, m_material.color.g, m_material.color.b);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Shader shader;

        public Material() { }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture; color = source.color; shader = source.shader;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a shader here; Unity's Shader.Find returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Always transparent black here; Unity reads the texture's pixel data.
        /// </summary>
        public Color GetPixel(int x, int y) { return Color.clear; }
    }

    public class Font : Object
    {
        public Material material;
    }

    public class TextAsset : Object
    {
        public string text;
        public byte[] bytes;
    }

    public class AudioClip : Object { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public float characterSize = 1f;
        public int fontSize;
        public FontStyle fontStyle;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// These defaults differ from Unity's, whose new cameras are perspective with an
        /// orthographic size of 5.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 1.6875f;

        /// <summary>The active camera on the object named "Main Camera".</summary>
        public static Camera main
        {
            get { return Engine.SceneObjects.Where(o => o.name == "Main Camera" && o.activeInHierarchy).Select(o => o.camera).FirstOrDefault(c => c != null && c.enabled); }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel, eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f, (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f, position.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
        }

        /// <summary>Whether a point lies in this camera's view: inside its rectangle and in front of it.</summary>
        public bool Sees(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height && screen.z > 0;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float spread, panLevel = 1f;
        public bool playOnAwake = true, loop, mute;
        public void Play()
        {
            // Playing only records the clip's name; unlike Unity, no sound is made.
            if (clip != null && !mute) Engine.PlayedClips.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { new AudioSource { clip = clip }.Play(); }
    }
}

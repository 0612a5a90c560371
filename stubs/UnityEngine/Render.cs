// Stands in for the Unity engine (UnityEngine), which can't run here: orthographic cameras, and renderers,
// sprites and sound that keep their settings but draw and play nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        // the first enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Camera c in World.cameras)
                {
                    if (!c.IsDead && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth => (int)(rect.width * Screen.width);
        public int pixelHeight => (int)(rect.height * Screen.height);

        float Scale => 2 * orthographicSize / pixelHeight;
        Vector3 PixelCenter => new Vector3(rect.x * Screen.width + pixelWidth / 2f, rect.y * Screen.height + pixelHeight / 2f, 0);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector3 d = (p - PixelCenter) * Scale;
            return new Vector3(c.x + d.x, c.y + d.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector3 s = PixelCenter + new Vector3(p.x - c.x, p.y - c.y, 0) / Scale;
            return new Vector3(s.x, s.y, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), Vector3.forward);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        WorldSpace
    }

    // draws the UI under it: here nothing is drawn
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    // blank art: a name only
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    // blank sound: a name only
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    // sound is a device: it plays nothing here
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Plays nothing here; Unity's AudioSource.Play starts the clip.
        /// </summary>
        public void Play()
        {
        }

        /// <summary>
        /// Unity makes a temporary object playing the clip here; this stub makes none, so object
        /// counts stay the same.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }
}

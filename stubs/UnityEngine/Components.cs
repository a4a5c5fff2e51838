// Stand-in for Unity: 2D colliders, the animator, audio, renderers and textures. Nothing is drawn
// or heard: audio prints a line for each Play and Stop.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives scripts the component types they use, with just enough behaviour for a game loop: box
    /// colliders that report overlaps, an animator stepping through states the host defines, audio
    /// that only keeps time, UI graphics that count vertices and a texture that encodes a PNG.
    /// Rigidbody2D has no velocity, mass or gravity here, so nothing moves unless scripts move it.
    /// </summary>
    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>()) return t.GetComponent<Rigidbody2D>();
                return null;
            }
        }
        /// <summary>
        /// Colliders other than BoxCollider2D have zero size, so overlap tests treat them as a
        /// point at the object's position, where Unity uses each collider's real shape.
        /// </summary>
        internal virtual Vector2 Center { get { return transform.position; } }
        internal virtual Vector2 Size { get { return Vector2.zero; } }

        internal bool Overlaps(Collider2D o)
        {
            return Mathf.Abs(Center.x - o.Center.x) * 2 < Size.x + o.Size.x && Mathf.Abs(Center.y - o.Center.y) * 2 < Size.y + o.Size.y;
        }

        // The middle of the overlapping area.
        internal Vector2 ContactWith(Collider2D o)
        {
            float left = Math.Max(Center.x - Size.x / 2, o.Center.x - o.Size.x / 2), right = Math.Min(Center.x + Size.x / 2, o.Center.x + o.Size.x / 2);
            float bottom = Math.Max(Center.y - Size.y / 2, o.Center.y - o.Size.y / 2), top = Math.Min(Center.y + Size.y / 2, o.Center.y + o.Size.y / 2);
            return new Vector2((left + right) / 2, (bottom + top) / 2);
        }
    }

    /// <summary>An axis-aligned box in world space, scaled by the object's own scale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        Vector2 Scale { get { return new Vector2(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y)); } }
        internal override Vector2 Center { get { return (Vector2)transform.position + new Vector2(offset.x * Scale.x, offset.y * Scale.y); } }
        internal override Vector2 Size { get { return new Vector2(size.x * Scale.x, size.y * Scale.y); } }
    }

    public struct ContactPoint2D { public Vector2 point; }

    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            // Only one contact is given, the middle of the overlapping area, whereas Unity reports
            // where the shapes actually touch.
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) { return this.name == name; }
    }

    /// <summary>
    /// Holds named states given by the host. Play takes effect at the next update; a state moves to
    /// its next once its length has passed; entering a state may send a message (an animation event).
    /// </summary>
    public class Animator : Behaviour
    {
        public class State { public string name, next, message; public float length; }
        public List<State> states = new List<State>();
        State _current;
        string _pending;
        float _time;
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        // host
        public void AddState(string name, float length = 0, string next = null, string message = null)
        {
            states.Add(new State { name = name, length = length, next = next, message = message });
        }

        public void Play(string stateName) { _pending = stateName; }
        /// <summary>
        /// Parameters are only stored and nothing reads them, while in Unity they can drive
        /// transitions.
        /// </summary>
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { name = _current == null ? null : _current.name };
        }

        internal void Tick(float dt)
        {
            if (!enabled) return;
            if (_pending != null || _current == null && states.Count > 0)
            {
                Enter(_pending ?? states[0].name);
                _pending = null;
                return;
            }
            if (_current == null) return;
            _time += dt;
            if (_current.next != null && _current.length > 0 && _time >= _current.length) Enter(_current.next);
        }

        void Enter(string name)
        {
            _current = states.FirstOrDefault(s => s.name == name);
            _time = 0;
            if (_current == null) Debug.LogWarning("Animator on " + this.name + " has no state " + name);
            else if (_current.message != null) gameObject.SendMessage(_current.message);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        // host: a blank clip that lasts this many seconds.
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float _endsAt = -1;

        public bool isPlaying { get { return Time.time < _endsAt; } }

        public void Play()
        {
            _endsAt = Time.time + (clip ? clip.length / Math.Max(Math.Abs(pitch), 0.01f) : 0);
            Print("play", clip);
        }
        public void Stop()
        {
            _endsAt = -1;
            Print("stop", clip);
        }
        public void PlayOneShot(AudioClip oneShot) { Print("play one shot", oneShot); }

        void Print(string what, AudioClip c)
        {
            Console.WriteLine(string.Format("[audio] {0} {1}: {2} (pitch {3:0.##}, volume {4:0.##}{5})", what, name, c ? c.name : "no clip",
                pitch, volume, outputAudioMixerGroup ? ", " + outputAudioMixerGroup.name : ""));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class Sprite : Object
    {
        // host: a blank placeholder sprite.
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 0.3f;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() { Play(true); }
        /// <summary>
        /// withChildren is ignored and nothing is emitted.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; isPaused = false; }
        public void Pause() { isPaused = isPaused || isPlaying; isPlaying = false; }
    }

    public class Canvas : Behaviour { }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    /// <summary>Holds RGB pixels; with no renderer ReadPixels leaves them blank.</summary>
    public class Texture2D : Object
    {
        readonly int _width, _height;
        readonly byte[] _pixels;

        /// <summary>
        /// format and mipmap are ignored: pixels are always three bytes each, unlike Unity, where
        /// ARGB32 also keeps alpha.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            _width = width;
            _height = height;
            _pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Empty here, so the pixels stay zero and the PNG comes out black, while Unity copies the
        /// screen area into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = _height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(_pixels, y * _width * 3, _width * 3);
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)_width);
            BigEndian(header, 4, (uint)_height);
            header[8] = 8; // bit depth
            header[9] = 2; // truecolour RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b, 0, b.Length);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixer(string name) { this.name = name; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(string name) { this.name = name; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// When dirty, the next frame builds one quad per character of a Text (one for an Image) and
    /// passes the vertices through each enabled vertex effect on the object.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        [NonSerialized] bool _dirty = true;
        public int vertexCount { get; private set; }

        public void SetVerticesDirty() { _dirty = true; }
        internal virtual int Quads { get { return 1; } }

        internal void Rebuild()
        {
            if (!_dirty) return;
            _dirty = false;
            List<UIVertex> verts = new List<UIVertex>();
            for (int i = 0; i < Quads * 4; i++) verts.Add(new UIVertex { position = new Vector3(i % 4 / 2, (i + 1) % 4 / 2, 0), color = Color.white });
            foreach (BaseVertexEffect e in GetComponents<BaseVertexEffect>())
                if (e.enabled) e.ModifyVertices(verts);
            vertexCount = verts.Count;
        }
    }

    public class Text : Graphic
    {
        string _text = "";
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
        public TextGenerator cachedTextGenerator = new TextGenerator();
        public string text
        {
            get { return _text; }
            set { if (_text != value) { _text = value ?? ""; SetVerticesDirty(); } }
        }
        internal override int Quads { get { return _text.Length; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public abstract class BaseVertexEffect : MonoBehaviour
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
        public bool IsActive() { return isActiveAndEnabled; }
        public abstract void ModifyVertices(List<UIVertex> verts);
        protected virtual void OnValidate() { }
    }
}

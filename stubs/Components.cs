// Stand-in for the Unity engine's built-in components (not here): animation with blank one-second
// placeholder clips, audio that prints what it plays, renderer, camera, particles, text mesh,
// simple physics, screen capture to a real PNG, and a navigation agent without path finding.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1, time;
        public float length => 1f;
        internal bool playing;
    }

    /// <summary>Clips are art and not here: every name answers with a blank clip of one second.</summary>
    public class Animation : Behaviour
    {
        /// <summary>The clip that Play() without a name plays.</summary>
        public string clip;
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public IEnumerable<string> Playing => states.Values.Where(s => s.playing).Select(s => s.name);

        public void Play()
        {
            if (clip != null) Play(clip);
        }

        public void Play(string animation)
        {
            foreach (var s in states.Values) s.playing = false;
            Blend(animation);
        }

        public void Blend(string animation)
        {
            var s = this[animation];
            if (s.speed >= 0 && s.time >= s.length) s.time = 0;
            if (s.speed < 0 && s.time <= 0) s.time = s.length;
            s.playing = true;
        }

        public void Stop()
        {
            foreach (var s in states.Keys.ToList()) Stop(s);
        }

        public void Stop(string name)
        {
            this[name].playing = false;
            this[name].time = 0;
        }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Values.Where(s => s.playing))
            {
                s.time += s.speed * dt;
                if (s.time < 0 || s.time > s.length) { s.playing = false; s.time = Math.Clamp(s.time, 0, s.length); }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        // A PCM wave file: its byte rate and data size give the length.
        internal AudioClip(byte[] wav) { length = (float)BinaryPrimitives.ReadInt32LittleEndian(wav.AsSpan(40)) / BinaryPrimitives.ReadInt32LittleEndian(wav.AsSpan(28)); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time < startedAt + clip.length);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.time;
            Engine.Print("sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("sound stopped: " + clip.name);
            playing = false;
        }
    }

    public class Material : Object
    {
        Color tint = Color.white;
        internal bool changed;
        public Color color { get => tint; set { tint = value; changed = true; } }
    }

    public class Renderer : Behaviour
    {
        [NonSerialized] Material own;
        /// <summary>
        /// A fresh material with a white colour is made on first use here, where Unity gives a copy
        /// of the renderer's shared material.
        /// </summary>
        public Material material => own ?? (own = new Material());
    }

    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
        [NonSerialized] internal int emitted;
        /// <summary>
        /// This stub only counts the particles; Unity spawns them and draws them.
        /// </summary>
        public void Emit(int count) => emitted += count;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        [NonSerialized] public Vector3 velocity, angularVelocity;

        /// <summary>A force acts for the engine's one fixed step of 0.02 s.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    /// <summary>Boxes and spheres around their object; a capsule is a sphere drawn out along y.</summary>
    public class Collider : Behaviour
    {
        public Vector3 center;
        internal Vector3 Center => transform.position + center;
        internal virtual Vector3 Extents => Vector3.zero;
        internal virtual float Radius => 0;

        /// <summary>
        /// The transform's rotation and scale are ignored, so a box is always axis-aligned and
        /// sizes never grow with the object; Unity applies both to a collider's shape.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            var d = Center - other.Center;
            var e = Extents + other.Extents;
            var gap = new Vector3(Math.Max(0, Math.Abs(d.x) - e.x), Math.Max(0, Math.Abs(d.y) - e.y), Math.Max(0, Math.Abs(d.z) - e.z));
            return gap.magnitude <= Radius + other.Radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 Extents => new Vector3(0, Math.Max(0, height / 2 - radius), 0);
        internal override float Radius => radius;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored here; each pixel is always three bytes, as
        /// for RGB24.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // Nothing is drawn here, so the screen reads back black.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var rows = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                rows.WriteByte(0);
                rows.Write(pixels, y * width * 3, width * 3);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) rows.WriteTo(z);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    /// <summary>Moves straight toward its destination at its speed each frame; there is no path finding.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] Vector3? target;
        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        internal void Advance(float dt)
        {
            if (enabled && target.HasValue) transform.position = Vector3.MoveTowards(transform.position, target.Value, speed * dt);
        }
    }
}

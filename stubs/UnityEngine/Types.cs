// Plain stand-in for the Unity engine, written from its callers: data and math do their real work,
// engine parts only keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        /// <summary>
        /// A zero vector gives NaN components here; Unity returns the zero vector when a vector is
        /// too small to normalize.
        /// </summary>
        public Vector2 normalized => this * (1f / magnitude);

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);

        public static Color HSVToRGB(float H, float S, float V)
        {
            float Channel(float n)
            {
                float k = (n + H * 6f) % 6f;
                return V - V * S * Math.Max(0f, Math.Min(Math.Min(k, 4f - k), 1f));
            }
            return new Color(Channel(5f), Channel(3f), Channel(1f), 1f);
        }

        public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
        {
            V = Math.Max(rgb.r, Math.Max(rgb.g, rgb.b));
            float range = V - Math.Min(rgb.r, Math.Min(rgb.g, rgb.b));
            S = V == 0f ? 0f : range / V;
            H = range == 0f ? 0f : V == rgb.r ? (rgb.g - rgb.b) / range : V == rgb.g ? 2f + (rgb.b - rgb.r) / range : 4f + (rgb.r - rgb.g) / range;
            H = (H / 6f + 1f) % 1f;
        }

        public override string ToString()
        {
            return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string name)
        {
            return colors.GetValueOrDefault(name);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point less the rect's position; with no camera it always succeeds.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera, pivot, scale and rotation are ignored here, and false is never returned;
            // Unity maps the point into the rect's local space through them.
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class TrailRenderer : Component
    {
        public float time;
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            // Only the name is recorded; no animation runs.
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        public int emitted;

        public void Emit(int count)
        {
            // Only the count is kept; no particles exist.
            emitted += count;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

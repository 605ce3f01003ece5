// Stand-in for Unity's UnityEngine math types: Vector2, Vector3, Rect, Mathf and Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Rect
    {
        public float width;
        public float height;

        /// <summary>
        /// Unity's Rect also holds x and y, and it has no constructor that takes only a width and
        /// height. Here only the size is stored.
        /// </summary>
        public Rect(float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();
        private const int Steps = 1 << 24;

        /// <summary>A whole number from min (inclusive) to max (exclusive); min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            lock (rng)
            {
                if (max > min)
                {
                    return rng.Next(min, max);
                }
                return max < min ? min - rng.Next(min - max) : min;
            }
        }

        /// <summary>A number between min and max, both inclusive, in either order.</summary>
        public static float Range(float min, float max)
        {
            float t;
            lock (rng)
            {
                t = rng.Next(Steps + 1) / (float)Steps;
            }
            float value = min + (max - min) * t;
            return Math.Min(Math.Max(value, Math.Min(min, max)), Math.Max(min, max));
        }
    }
}

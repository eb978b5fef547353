// Stand-in for the Unity engine's math types, written from this project's callers. A Quaternion here
// only holds its Euler angles: nothing in this stand-in rotates. Not the engine's code.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0);

        public Vector2(float x_, float y_)
        {
            x = x_;
            y = y_;
        }
        public void Set(float x_, float y_)
        {
            x = x_;
            y = y_;
        }
        public static float Distance(Vector2 a_, Vector2 b_)
        {
            return (float)Math.Sqrt((a_.x - b_.x) * (a_.x - b_.x) + (a_.y - b_.y) * (a_.y - b_.y));
        }
        public static Vector2 operator -(Vector2 a_, Vector2 b_)
        {
            return new Vector2(a_.x - b_.x, a_.y - b_.y);
        }
        public static implicit operator Vector3(Vector2 v_)
        {
            return new Vector3(v_.x, v_.y, 0);
        }
        public static implicit operator Vector2(Vector3 v_)
        {
            return new Vector2(v_.x, v_.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x_, float y_, float z_ = 0)
        {
            x = x_;
            y = y_;
            z = z_;
        }
        public void Set(float x_, float y_, float z_)
        {
            x = x_;
            y = y_;
            z = z_;
        }
        public static Vector3 Lerp(Vector3 a_, Vector3 b_, float t_)
        {
            return a_ + (b_ - a_) * Math.Clamp(t_, 0, 1);
        }
        public static float Distance(Vector3 a_, Vector3 b_)
        {
            Vector3 d = a_ - b_;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public static Vector3 operator +(Vector3 a_, Vector3 b_)
        {
            return new Vector3(a_.x + b_.x, a_.y + b_.y, a_.z + b_.z);
        }
        public static Vector3 operator -(Vector3 a_, Vector3 b_)
        {
            return new Vector3(a_.x - b_.x, a_.y - b_.y, a_.z - b_.z);
        }
        public static Vector3 operator *(Vector3 v_, float f_)
        {
            return new Vector3(v_.x * f_, v_.y * f_, v_.z * f_);
        }
        /// <summary>
        /// Prints each component in full, where the engine's Vector3 rounds every component to a
        /// fixed few decimals.
        /// </summary>
        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static readonly Quaternion identity = Euler(0, 0, 0);

        public static Quaternion Euler(Vector3 euler_)
        {
            return new Quaternion { eulerAngles = euler_ };
        }
        public static Quaternion Euler(float x_, float y_, float z_)
        {
            return Euler(new Vector3(x_, y_, z_));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color black = new Color(0, 0, 0, 1);
        public static readonly Color white = new Color(1, 1, 1, 1);
        public static readonly Color clear = new Color(0, 0, 0, 0);

        public Color(float r_, float g_, float b_, float a_)
        {
            r = r_;
            g = g_;
            b = b_;
            a = a_;
        }
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Sin(float f_) { return (float)Math.Sin(f_); }
        public static float Cos(float f_) { return (float)Math.Cos(f_); }
        public static float Atan2(float y_, float x_) { return (float)Math.Atan2(y_, x_); }
        public static float Abs(float f_) { return Math.Abs(f_); }
        public static float Floor(float f_) { return (float)Math.Floor(f_); }
        public static float Ceil(float f_) { return (float)Math.Ceiling(f_); }

        // Gradient noise: a hashed unit gradient at each lattice point, blended smoothly; values lie in 0..1.
        public static float PerlinNoise(float x_, float y_)
        {
            int x0 = (int)Math.Floor(x_), y0 = (int)Math.Floor(y_);
            float dx = x_ - x0, dy = y_ - y0;
            float u = fade(dx), v = fade(dy);
            float bottom = lerp(gradient(x0, y0, dx, dy), gradient(x0 + 1, y0, dx - 1, dy), u);
            float top = lerp(gradient(x0, y0 + 1, dx, dy - 1), gradient(x0 + 1, y0 + 1, dx - 1, dy - 1), u);
            return lerp(bottom, top, v) * 0.5f + 0.5f;
        }
        static float fade(float t_) { return t_ * t_ * t_ * (t_ * (t_ * 6 - 15) + 10); }
        static float lerp(float a_, float b_, float t_) { return a_ + (b_ - a_) * t_; }
        static float gradient(int x_, int y_, float dx_, float dy_)
        {
            uint h = unchecked((uint)(x_ * 374761393 + y_ * 668265263));
            h = unchecked((h ^ (h >> 13)) * 1274126177);
            double angle = (h >> 16) / 65536.0 * 2 * Math.PI;
            return (float)(dx_ * Math.Cos(angle) + dy_ * Math.Sin(angle));
        }
    }

    // Deterministic for a seed given to InitState, as the save files' encoding needs.
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed_)
        {
            generator = new System.Random(seed_);
        }
        // max_ is left out.
        public static int Range(int min_, int max_)
        {
            return max_ > min_ ? generator.Next(min_, max_) : min_;
        }
        // max_ is included.
        public static float Range(float min_, float max_)
        {
            return min_ + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max_ - min_);
        }
    }
}

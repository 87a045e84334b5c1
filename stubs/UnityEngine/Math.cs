// Stand-in for the Unity engine: vector and rotation math, handed on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

        internal N.Vector3 n => new N.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public float magnitude => n.Length();
        // Like Unity, a vector too short to normalize gives zero.
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.n * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.n / d);

        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.n, b.n);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));

        public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal)
        {
            float sqrMag = Dot(planeNormal, planeNormal);
            return sqrMag < 1e-15f ? vector : vector - planeNormal * (Dot(vector, planeNormal) / sqrMag);
        }

        // The unsigned angle in degrees, negative where from turns to to clockwise about axis.
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float denominator = from.magnitude * to.magnitude;
            if (denominator < 1e-15f)
                return 0;
            float angle = MathF.Acos(Mathf.Clamp(Dot(from, to) / denominator, -1, 1)) * 180 / MathF.PI;
            return N.Vector3.Dot(axis.n, N.Vector3.Cross(from.n, to.n)) < 0 ? -angle : angle;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        internal Quaternion(N.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        const float rad = MathF.PI / 180;

        // Unity turns about z, then x, then y: System.Numerics' roll, pitch, then yaw.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * rad));

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        // Turns +z onto forward and +y as near to upwards as it can; a zero forward gives identity.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.magnitude < 1e-6f)
                return identity;
            N.Vector3 f = N.Vector3.Normalize(forward.n);
            N.Vector3 r = N.Vector3.Cross(upwards.n, f);
            if (r.LengthSquared() < 1e-12f)
                return FromToRotation(new Vector3(0, 0, 1), forward);
            r = N.Vector3.Normalize(r);
            N.Vector3 u = N.Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        // The shortest turn from one direction onto another.
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            N.Vector3 a = N.Vector3.Normalize(fromDirection.n), b = N.Vector3.Normalize(toDirection.n);
            float dot = N.Vector3.Dot(a, b);
            if (dot < -0.999999f)
            {
                N.Vector3 axis = N.Vector3.Cross(N.Vector3.UnitX, a);
                if (axis.LengthSquared() < 1e-6f)
                    axis = N.Vector3.Cross(N.Vector3.UnitY, a);
                return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), MathF.PI));
            }
            return new Quaternion(N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(a, b), 1 + dot)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));

        internal static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.q));

        // As in Unity and System.Numerics, the right-hand rotation applies first.
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => new Quaternion(lhs.q * rhs.q);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.n, rotation.q));
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max, whereas Unity's Mathf.Clamp still returns a
        /// value.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
    }
}

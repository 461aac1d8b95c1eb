// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider (an oriented box in world space, with the overlap tests).
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody tBody = t.GetComponent<Rigidbody>();
                    if (tBody != null) return tBody;
                }
                return null;
            }
        }

        internal abstract OrientedBox WorldBox();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override OrientedBox WorldBox()
        {
            var b = new OrientedBox { Center = V3.Of(transform.TransformPoint(center)), Axis = new V3[3], Half = new float[3] };
            V3 tSize = V3.Of(size);
            for (int i = 0; i < 3; i++)
            {
                V3 tDir = V3.Unit(i);
                V3 tEdge = V3.Of(transform.TransformPoint(center + (tDir * (0.5f * tSize[i])).V())) - b.Center;
                b.Half[i] = tEdge.Length;
                b.Axis[i] = b.Half[i] > 1e-6f ? tEdge * (1f / b.Half[i]) : tDir;
            }
            return b;
        }
    }

    // Plain float 3-vector maths for the collision tests.
    internal struct V3
    {
        public float X, Y, Z;
        public V3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static V3 Of(Vector3 v) => new V3(v.x, v.y, v.z);
        public static V3 Unit(int i) => new V3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
        public Vector3 V() => new Vector3(X, Y, Z);
        public float this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public float Length => MathF.Sqrt(X * X + Y * Y + Z * Z);
        public static V3 operator -(V3 a, V3 b) => new V3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static V3 operator *(V3 a, float s) => new V3(a.X * s, a.Y * s, a.Z * s);
        public static float Dot(V3 a, V3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static V3 Cross(V3 a, V3 b) => new V3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }

    internal struct OrientedBox
    {
        public V3 Center;
        public V3[] Axis;
        public float[] Half;

        public float OuterRadius => MathF.Sqrt(Half[0] * Half[0] + Half[1] * Half[1] + Half[2] * Half[2]);

        float Radius(V3 dir) => Math.Abs(V3.Dot(Axis[0], dir)) * Half[0] + Math.Abs(V3.Dot(Axis[1], dir)) * Half[1] + Math.Abs(V3.Dot(Axis[2], dir)) * Half[2];

        // Separating axis test: the two boxes overlap unless one of the 15 candidate axes separates them.
        public bool Overlaps(OrientedBox o)
        {
            V3 tDelta = o.Center - Center;
            for (int i = 0; i < 3; i++)
                for (int k = 0; k < 5; k++)
                {
                    V3 tAxis = k == 0 ? Axis[i] : k == 1 ? o.Axis[i] : V3.Cross(Axis[i], o.Axis[k - 2]);
                    if (k >= 2 && tAxis.Length < 1e-5f) continue;
                    if (Math.Abs(V3.Dot(tDelta, tAxis)) > Radius(tAxis) + o.Radius(tAxis) + 1e-6f) return false;
                }
            return true;
        }

        public V3 ToLocal(V3 p)
        {
            V3 d = p - Center;
            return new V3(V3.Dot(d, Axis[0]), V3.Dot(d, Axis[1]), V3.Dot(d, Axis[2]));
        }

        public bool TouchesSphere(V3 p, float radius)
        {
            V3 tLocal = ToLocal(p);
            float tSq = 0;
            for (int i = 0; i < 3; i++)
            {
                float tOut = Math.Abs(tLocal[i]) - Half[i];
                if (tOut > 0) tSq += tOut * tOut;
            }
            return tSq <= radius * radius;
        }

        // Where the segment a->b enters the box, as a fraction of its length (false when it misses or starts inside).
        public bool SegmentEnter(V3 a, V3 b, out float enter, out int axis)
        {
            V3 tA = ToLocal(a), tB = ToLocal(b);
            float tMin = float.NegativeInfinity, tMax = 1f;
            enter = 0; axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float tD = tB[i] - tA[i];
                if (Math.Abs(tD) < 1e-9f)
                {
                    if (Math.Abs(tA[i]) > Half[i]) return false;
                    continue;
                }
                float t1 = (-Half[i] - tA[i]) / tD, t2 = (Half[i] - tA[i]) / tD;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Math.Min(tMax, t2);
            }
            if (tMin < 0 || tMin > tMax) return false;
            enter = tMin;
            return true;
        }
    }
}

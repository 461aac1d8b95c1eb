// Stand-in for the Unity engine (UnityEngine): Physics queries over box colliders, the per-frame trigger/collision messages, RaycastHit and Collision.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// RaycastHit here carries only the collider and its transform, where Unity's also reports
    /// point, normal, distance and more. Physics finds contacts by testing every pair of active box
    /// colliders on each Simulate call and reports only the pairs that began to touch.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>(new PairComparer());

        // Enabled colliders on active objects (prefab templates excluded).
        static List<Collider> ActiveColliders(int layerMask)
        {
            var tList = new List<Collider>();
            foreach (GameObject tGo in EngineLoop.AllGameObjects)
            {
                if (tGo == null || !tGo.activeInHierarchy || (layerMask & (1 << tGo.layer)) == 0) continue;
                foreach (Collider tCol in tGo.GetComponents<Collider>())
                    if (tCol != null && tCol.enabled) tList.Add(tCol);
            }
            return tList;
        }

        // One physics step: OnTriggerEnter / OnCollisionEnter for each pair that started to overlap since the last step.
        public static void Simulate()
        {
            // Unity's Physics.Simulate takes a step length and moves bodies, while this one takes
            // none, moves nothing and sends only Enter messages, never Stay or Exit.
            List<Collider> tCols = ActiveColliders(AllLayers);
            var tBoxes = new OrientedBox[tCols.Count];
            var tBodies = new Rigidbody[tCols.Count];
            for (int i = 0; i < tCols.Count; i++) { tBoxes[i] = tCols[i].WorldBox(); tBodies[i] = tCols[i].attachedRigidbody; }
            var tNow = new HashSet<(Collider, Collider)>(new PairComparer());
            var tStarted = new List<(Collider, Collider)>();
            for (int i = 0; i < tCols.Count; i++)
                for (int j = i + 1; j < tCols.Count; j++)
                {
                    // isKinematic and the layer collision matrix are never checked, so a kinematic
                    // body touching another kinematic body or a body-less collider still gets
                    // OnCollisionEnter, which Unity does not send for those pairs.
                    if ((tBodies[i] == null && tBodies[j] == null) || (tBodies[i] != null && tBodies[i] == tBodies[j])) continue;
                    if ((tBoxes[i].Center - tBoxes[j].Center).Length > tBoxes[i].OuterRadius + tBoxes[j].OuterRadius || !tBoxes[i].Overlaps(tBoxes[j])) continue;
                    tNow.Add((tCols[i], tCols[j]));
                    if (!s_Touching.Contains((tCols[i], tCols[j]))) tStarted.Add((tCols[i], tCols[j]));
                }
            s_Touching = tNow;
            foreach (var (a, b) in tStarted)
            {
                bool tTrigger = a.isTrigger || b.isTrigger;
                Send(a, b, tTrigger);
                Send(b, a, tTrigger);
            }
        }

        static void Send(Collider self, Collider other, bool trigger)
        {
            object tArg = trigger ? other : new Collision(other);
            string tMethod = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            GameObject tGo = self.gameObject;
            EngineLoop.SendMessage(tGo, tMethod, tArg);
            Rigidbody tBody = self.attachedRigidbody;
            if (tBody != null && tBody.gameObject != tGo) EngineLoop.SendMessage(tBody.gameObject, tMethod, tArg);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            V3 tA = V3.Of(start), tB = V3.Of(end);
            float tBest = float.MaxValue;
            foreach (Collider tCol in ActiveColliders(layerMask))
            {
                OrientedBox tBox = tCol.WorldBox();
                if (!tBox.SegmentEnter(tA, tB, out float tEnter, out _) || tEnter >= tBest) continue;
                tBest = tEnter;
                hitInfo = new RaycastHit { collider = tCol };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var tHits = new List<Collider>();
            foreach (Collider tCol in ActiveColliders(layerMask))
                if (tCol.WorldBox().TouchesSphere(V3.Of(position), radius)) tHits.Add(tCol);
            return tHits.ToArray();
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));

            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}

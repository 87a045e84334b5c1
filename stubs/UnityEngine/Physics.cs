// Stand-in for the Unity engine: rays and overlaps against box colliders, each turned with its
// object; the layers come from ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Transform transform;
    }

    public static class LayerMask
    {
        static List<string> layers;

        public static int GetMask(params string[] layerNames)
        {
            layers ??= ReadLayers();
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                if (layers.Contains(layerName))
                    mask |= 1 << layers.IndexOf(layerName);
            }
            return mask;
        }

        static List<string> ReadLayers()
        {
            List<string> names = new List<string>();
            bool inLayers = false;
            foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
            {
                if (inLayers && !line.TrimStart().StartsWith("-"))
                    break;
                if (inLayers)
                    names.Add(line.Trim().TrimStart('-').Trim());
                inLayers |= line.Trim() == "layers:";
            }
            return names;
        }
    }

    public static class Physics
    {
        const int ignoreRaycast = 1 << 2;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(origin, direction, maxDistance, layerMask).OrderBy(hit => hit.distance).FirstOrDefault();
            return hitInfo.transform is not null;
        }

        // Each box once, where the ray enters it; a ray that starts inside a box does not hit it.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = ~ignoreRaycast)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            N.Vector3 dir = N.Vector3.Normalize(direction.n);
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                if ((layerMask & 1 << box.gameObject.layer) == 0)
                    continue;
                // In the box's own frame, where it lies along the axes around zero.
                N.Quaternion inverse = N.Quaternion.Inverse(box.transform.rotation.q);
                N.Vector3 o = N.Vector3.Transform(origin.n - Centre(box), inverse), d = N.Vector3.Transform(dir, inverse);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int face = -1;
                for (int i = 0; i < 3; i++)
                {
                    float half = box.size.n[i] / 2, t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    if (float.IsNaN(t1) || float.IsNaN(t2))
                        continue;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        face = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (face < 0 || near < 0 || near > far || near > maxDistance)
                    continue;
                N.Vector3 normal = N.Vector3.Zero;
                normal[face] = d[face] > 0 ? -1 : 1;
                hits.Add(new RaycastHit
                {
                    point = new Vector3(origin.n + dir * near),
                    normal = box.transform.rotation * new Vector3(normal),
                    distance = near,
                    transform = box.transform
                });
            }
            return hits.ToArray();
        }

        static N.Vector3 Centre(BoxCollider box) => (box.transform.position + box.transform.rotation * box.center).n;

        static N.Vector3[] Axes(BoxCollider box) => new[] { box.transform.right.n, box.transform.up.n, box.transform.forward.n };

        static IEnumerable<N.Vector3> Corners(BoxCollider box)
        {
            N.Vector3[] axes = Axes(box);
            N.Vector3 centre = Centre(box);
            for (int i = 0; i < 8; i++)
            {
                yield return centre + axes[0] * box.size.x * ((i & 1) - 0.5f) + axes[1] * box.size.y * ((i >> 1 & 1) - 0.5f)
                    + axes[2] * box.size.z * ((i >> 2 & 1) - 0.5f);
            }
        }

        // Two turned boxes overlap when no face axis nor edge cross product separates them;
        // boxes that only touch do not.
        internal static bool Overlap(BoxCollider a, BoxCollider b)
        {
            N.Vector3[] cornersA = Corners(a).ToArray(), cornersB = Corners(b).ToArray();
            N.Vector3[] axesA = Axes(a), axesB = Axes(b);
            List<N.Vector3> axes = axesA.Concat(axesB).ToList();
            foreach (N.Vector3 u in axesA)
            {
                foreach (N.Vector3 v in axesB)
                    axes.Add(N.Vector3.Cross(u, v));
            }
            foreach (N.Vector3 axis in axes.Where(axis => axis.LengthSquared() > 1e-9f))
            {
                float[] onA = cornersA.Select(c => N.Vector3.Dot(c, axis)).ToArray(), onB = cornersB.Select(c => N.Vector3.Dot(c, axis)).ToArray();
                if (onA.Max() <= onB.Min() + 1e-5f || onB.Max() <= onA.Min() + 1e-5f)
                    return false;
            }
            return true;
        }
    }
}

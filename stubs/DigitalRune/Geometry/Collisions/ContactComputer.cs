// Stand-in for DigitalRune.Geometry (not served): the contact math (ray/capsule, ray/mesh, capsule/capsule).
using System;
using System.Collections.Generic;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Collisions
{
    /// <summary>
    /// Computes contacts between two collision objects in world space.
    /// </summary>
    internal static class ContactComputer
    {
        /// <summary>
        /// Computes world-space contacts for a pair of collision objects. Compute looks at the two
        /// shapes: a ray on either side goes to RayContacts and two capsules go to CapsuleCapsule,
        /// and any contacts found are wrapped in a ContactSet. RayContacts moves the ray into the
        /// target's local space and collects hits from RayCapsule (the cylinder side plus two
        /// RaySphere caps) or from RayMesh. It then sorts the hits by distance and keeps only the
        /// nearest when the ray stops at its first hit. Capsules are sized by ScaledCapsule and
        /// tested through the closest points of their axis segments, while StopsAtFirstHit lets the
        /// domain keep only its nearest ray result.
        /// </summary>
        private const float Epsilon = 1e-6f;

        internal static bool StopsAtFirstHit(CollisionObject collisionObject)
        {
            IGeometricObject geometry = collisionObject.GeometricObject;
            RayShape ray = geometry == null ? null : geometry.Shape as RayShape;
            return ray != null && ray.StopsAtFirstHit;
        }

        /// <summary>
        /// Returns the contact set of the pair, or null when there is no contact.
        /// </summary>
        internal static ContactSet Compute(CollisionObject a, CollisionObject b)
        {
            IGeometricObject ga = a.GeometricObject;
            IGeometricObject gb = b.GeometricObject;
            if (ga == null || gb == null || ga.Shape == null || gb.Shape == null)
            {
                return null;
            }

            List<Contact> contacts = null;
            if (ga.Shape is RayShape)
            {
                contacts = RayContacts(ga, gb, false);
            }
            else if (gb.Shape is RayShape)
            {
                contacts = RayContacts(gb, ga, true);
            }
            else if (ga.Shape is CapsuleShape && gb.Shape is CapsuleShape)
            {
                contacts = CapsuleCapsule(ga, gb);
            }

            // Any pair other than ray with capsule, ray with triangle mesh or capsule with capsule
            // ends here with null, so it reports no contact; DigitalRune's own collision detection
            // computes contacts for its other shape types as well, such as spheres and boxes.
            if (contacts == null || contacts.Count == 0)
            {
                return null;
            }

            return new ContactSet(a, b, contacts);
        }

        /// <summary>
        /// Contacts of a ray with another object, nearest first. The normal points along the ray
        /// into the hit surface (ray = object A); flipNormal turns it round for ray = object B.
        /// </summary>
        private static List<Contact> RayContacts(IGeometricObject rayObject, IGeometricObject target, bool flipNormal)
        {
            RayShape ray = (RayShape)rayObject.Shape;
            Vector3F origin = rayObject.Pose.ToWorldPosition(ray.Origin);
            Vector3F direction = rayObject.Pose.ToWorldDirection(ray.Direction);
            if (!direction.TryNormalize() || ray.Length < 0f)
            {
                return null;
            }

            // Work in the target's local space; its pose is rigid, so distances are unchanged.
            Pose pose = target.Pose;
            Vector3F localOrigin = pose.ToLocalPosition(origin);
            Vector3F localDirection = pose.ToLocalDirection(direction);
            List<Hit> hits = new List<Hit>();

            CapsuleShape capsule = target.Shape as CapsuleShape;
            TriangleMeshShape meshShape = target.Shape as TriangleMeshShape;
            if (capsule != null)
            {
                float radius;
                float half;
                ScaledCapsule(capsule, target.Scale, out radius, out half);
                Hit hit;
                if (RayCapsule(localOrigin, localDirection, ray.Length, radius, half, out hit))
                {
                    hits.Add(hit);
                }
            }
            else if (meshShape != null)
            {
                RayMesh(localOrigin, localDirection, ray.Length, meshShape.Mesh, target.Scale, hits);
            }

            if (hits.Count == 0)
            {
                return null;
            }

            hits.Sort((h1, h2) => h1.Distance.CompareTo(h2.Distance));
            if (ray.StopsAtFirstHit)
            {
                hits.RemoveRange(1, hits.Count - 1);
            }

            List<Contact> contacts = new List<Contact>(hits.Count);
            foreach (Hit hit in hits)
            {
                Vector3F position = origin + hit.Distance * direction;
                Vector3F normal = pose.ToWorldDirection(hit.Normal);
                normal.TryNormalize();
                if (flipNormal)
                {
                    normal = Vector3F.Negate(normal);
                }

                contacts.Add(new Contact(position, normal, hit.Distance));
            }

            return contacts;
        }

        private struct Hit
        {
            public float Distance;

            // Local space, pointing along the ray into the surface.
            public Vector3F Normal;
        }

        private static void ScaledCapsule(CapsuleShape capsule, Vector3F scale, out float radius, out float half)
        {
            radius = capsule.Radius * Math.Max(Math.Abs(scale.X), Math.Abs(scale.Z));
            half = Math.Max(0f, capsule.Height * Math.Abs(scale.Y) / 2f - radius);
        }

        /// <summary>
        /// Ray (unit direction d, length) against a capsule along y: segment (0, -half, 0) to
        /// (0, half, 0) swept by radius. A ray starting inside hits at distance 0.
        /// </summary>
        private static bool RayCapsule(Vector3F o, Vector3F d, float length, float radius, float half, out Hit hit)
        {
            hit = new Hit();
            if (radius <= 0f)
            {
                return false;
            }

            Vector3F onAxis = new Vector3F(0f, Math.Clamp(o.Y, -half, half), 0f);
            if ((o - onAxis).LengthSquared <= radius * radius)
            {
                hit.Distance = 0f;
                hit.Normal = d;
                return true;
            }

            float best = float.MaxValue;

            // Side of the cylinder: (ox + t dx)^2 + (oz + t dz)^2 = r^2, with |y| <= half.
            float a = d.X * d.X + d.Z * d.Z;
            if (a > Epsilon)
            {
                float b = o.X * d.X + o.Z * d.Z;
                float c = o.X * o.X + o.Z * o.Z - radius * radius;
                float disc = b * b - a * c;
                if (disc >= 0f)
                {
                    float t = (-b - (float)Math.Sqrt(disc)) / a;
                    float y = o.Y + t * d.Y;
                    if (t >= 0f && y >= -half && y <= half)
                    {
                        best = t;
                    }
                }
            }

            // The two caps.
            RaySphere(o, d, new Vector3F(0f, half, 0f), radius, ref best);
            RaySphere(o, d, new Vector3F(0f, -half, 0f), radius, ref best);

            if (best > length)
            {
                return false;
            }

            Vector3F point = o + best * d;
            Vector3F center = new Vector3F(0f, Math.Clamp(point.Y, -half, half), 0f);
            Vector3F outward = point - center;
            outward.TryNormalize();
            hit.Distance = best;
            hit.Normal = Vector3F.Negate(outward);
            return true;
        }

        private static void RaySphere(Vector3F o, Vector3F d, Vector3F center, float radius, ref float best)
        {
            Vector3F m = o - center;
            float b = Vector3F.Dot(m, d);
            float c = m.LengthSquared - radius * radius;
            float disc = b * b - c;
            if (disc < 0f)
            {
                return;
            }

            float t = -b - (float)Math.Sqrt(disc);
            if (t >= 0f && t < best)
            {
                best = t;
            }
        }

        /// <summary>
        /// Ray against every triangle of a mesh (both sides), Moller-Trumbore.
        /// </summary>
        private static void RayMesh(Vector3F o, Vector3F d, float length, TriangleMesh mesh, Vector3F scale, List<Hit> hits)
        {
            bool scaled = scale != Vector3F.One;
            for (int i = 0; i < mesh.NumberOfTriangles; i++)
            {
                Triangle triangle = mesh.GetTriangle(i);
                Vector3F v0 = triangle.Vertex0;
                Vector3F v1 = triangle.Vertex1;
                Vector3F v2 = triangle.Vertex2;
                if (scaled)
                {
                    v0 = Scale(v0, scale);
                    v1 = Scale(v1, scale);
                    v2 = Scale(v2, scale);
                }

                Vector3F e1 = v1 - v0;
                Vector3F e2 = v2 - v0;
                Vector3F p = Vector3F.Cross(d, e2);
                float det = Vector3F.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                {
                    continue;
                }

                float inv = 1f / det;
                Vector3F s = o - v0;
                float u = Vector3F.Dot(s, p) * inv;
                if (u < 0f || u > 1f)
                {
                    continue;
                }

                Vector3F q = Vector3F.Cross(s, e1);
                float v = Vector3F.Dot(d, q) * inv;
                if (v < 0f || u + v > 1f)
                {
                    continue;
                }

                float t = Vector3F.Dot(e2, q) * inv;
                if (t < 0f || t > length)
                {
                    continue;
                }

                Vector3F normal = Vector3F.Cross(e1, e2);
                normal.TryNormalize();
                if (Vector3F.Dot(normal, d) < 0f)
                {
                    normal = Vector3F.Negate(normal);
                }

                hits.Add(new Hit { Distance = t, Normal = normal });
            }
        }

        private static Vector3F Scale(Vector3F v, Vector3F scale)
        {
            return new Vector3F(v.X * scale.X, v.Y * scale.Y, v.Z * scale.Z);
        }

        /// <summary>
        /// Two capsules touch when their axis segments are closer than the sum of the radii.
        /// One contact halfway between the surfaces; normal from A to B.
        /// </summary>
        private static List<Contact> CapsuleCapsule(IGeometricObject ga, IGeometricObject gb)
        {
            float ra;
            float ha;
            float rb;
            float hb;
            ScaledCapsule((CapsuleShape)ga.Shape, ga.Scale, out ra, out ha);
            ScaledCapsule((CapsuleShape)gb.Shape, gb.Scale, out rb, out hb);

            Vector3F a0 = ga.Pose.ToWorldPosition(new Vector3F(0f, -ha, 0f));
            Vector3F a1 = ga.Pose.ToWorldPosition(new Vector3F(0f, ha, 0f));
            Vector3F b0 = gb.Pose.ToWorldPosition(new Vector3F(0f, -hb, 0f));
            Vector3F b1 = gb.Pose.ToWorldPosition(new Vector3F(0f, hb, 0f));

            Vector3F pa;
            Vector3F pb;
            ClosestPointsOnSegments(a0, a1, b0, b1, out pa, out pb);
            Vector3F between = pb - pa;
            float distance = between.Length;
            if (distance >= ra + rb)
            {
                return null;
            }

            Vector3F normal = between;
            if (!normal.TryNormalize())
            {
                normal = Vector3F.UnitX;
            }

            float depth = ra + rb - distance;
            Vector3F onA = pa + ra * normal;
            Vector3F onB = pb - rb * normal;
            Vector3F position = 0.5f * (onA + onB);
            return new List<Contact> { new Contact(position, normal, depth) };
        }

        private static void ClosestPointsOnSegments(Vector3F p1, Vector3F q1, Vector3F p2, Vector3F q2, out Vector3F c1, out Vector3F c2)
        {
            Vector3F d1 = q1 - p1;
            Vector3F d2 = q2 - p2;
            Vector3F r = p1 - p2;
            float a = d1.LengthSquared;
            float e = d2.LengthSquared;
            float f = Vector3F.Dot(d2, r);
            float s;
            float t;
            if (a <= Epsilon && e <= Epsilon)
            {
                c1 = p1;
                c2 = p2;
                return;
            }

            if (a <= Epsilon)
            {
                s = 0f;
                t = Math.Clamp(f / e, 0f, 1f);
            }
            else
            {
                float c = Vector3F.Dot(d1, r);
                if (e <= Epsilon)
                {
                    t = 0f;
                    s = Math.Clamp(-c / a, 0f, 1f);
                }
                else
                {
                    float b = Vector3F.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > Epsilon ? Math.Clamp((b * f - c * e) / denom, 0f, 1f) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Math.Clamp(-c / a, 0f, 1f);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Math.Clamp((b - c) / a, 0f, 1f);
                    }
                }
            }

            c1 = p1 + s * d1;
            c2 = p2 + t * d2;
        }
    }
}

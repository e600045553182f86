// Stand-in for DigitalRune.Geometry (not served): a filter of collision group pairs.
using System;
using System.Collections.Generic;

namespace DigitalRune.Geometry.Collisions
{
    /// <summary>
    /// Enables or disables collisions between pairs of collision groups. A pair is unordered:
    /// Set(a, b, x) and Set(b, a, x) set the same pair. Pairs not set are enabled.
    /// </summary>
    public class CollisionFilter
    {
        private readonly HashSet<long> _disabledPairs = new HashSet<long>();

        /// <summary>
        /// Creates a filter with every pair enabled.
        /// </summary>
        public CollisionFilter()
        {
        }

        /// <summary>
        /// Enables or disables collisions between two groups.
        /// </summary>
        public void Set(int collisionGroupA, int collisionGroupB, bool canCollide)
        {
            long key = Key(collisionGroupA, collisionGroupB);
            if (canCollide)
            {
                _disabledPairs.Remove(key);
            }
            else
            {
                _disabledPairs.Add(key);
            }
        }

        internal bool CanCollide(int collisionGroupA, int collisionGroupB)
        {
            return !_disabledPairs.Contains(Key(collisionGroupA, collisionGroupB));
        }

        private static long Key(int a, int b)
        {
            int low = Math.Min(a, b);
            int high = Math.Max(a, b);
            return ((long)low << 32) | (uint)high;
        }
    }

    /// <summary>
    /// The collision detection settings of a domain.
    /// </summary>
    public class CollisionDetection
    {
        internal CollisionDetection()
        {
        }

        /// <summary>Gets or sets whether full contact sets are computed each frame (held only).</summary>
        public bool FullContactSetPerFrame { get; set; }

        /// <summary>Gets or sets the filter; null lets every pair collide.</summary>
        public CollisionFilter CollisionFilter { get; set; }

        internal bool CanCollide(CollisionObject a, CollisionObject b)
        {
            return CollisionFilter == null || CollisionFilter.CanCollide(a.CollisionGroup, b.CollisionGroup);
        }
    }
}

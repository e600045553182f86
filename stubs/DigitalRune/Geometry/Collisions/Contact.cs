// Stand-in for DigitalRune.Geometry (not served): contacts between two collision objects.
using System.Collections;
using System.Collections.Generic;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Collisions
{
    /// <summary>
    /// One contact point. Normal points from object A to object B. For a ray, Position is the
    /// hit point and PenetrationDepth is the distance from the ray's origin to it.
    /// </summary>
    public sealed class Contact
    {
        internal Contact(Vector3F position, Vector3F normal, float penetrationDepth)
        {
            Position = position;
            Normal = normal;
            PenetrationDepth = penetrationDepth;
        }

        /// <summary>Gets the contact point in world space.</summary>
        public Vector3F Position { get; private set; }

        /// <summary>Gets the unit normal, pointing from object A to object B.</summary>
        public Vector3F Normal { get; private set; }

        /// <summary>Gets the penetration depth (for a ray: the distance along the ray).</summary>
        public float PenetrationDepth { get; private set; }
    }

    /// <summary>
    /// The contacts between two collision objects, nearest first for rays.
    /// </summary>
    public sealed class ContactSet : IEnumerable<Contact>
    {
        private readonly List<Contact> _contacts;

        internal ContactSet(CollisionObject objectA, CollisionObject objectB, List<Contact> contacts)
        {
            ObjectA = objectA;
            ObjectB = objectB;
            _contacts = contacts;
        }

        /// <summary>Gets the first object.</summary>
        public CollisionObject ObjectA { get; private set; }

        /// <summary>Gets the second object.</summary>
        public CollisionObject ObjectB { get; private set; }

        /// <summary>Gets the number of contacts.</summary>
        public int Count
        {
            get { return _contacts.Count; }
        }

        /// <summary>Gets the contact with the given index.</summary>
        public Contact this[int index]
        {
            get { return _contacts[index]; }
        }

        /// <summary>Enumerates the contacts.</summary>
        public IEnumerator<Contact> GetEnumerator()
        {
            return _contacts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

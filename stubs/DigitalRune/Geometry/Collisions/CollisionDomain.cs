// Stand-in for DigitalRune.Geometry (not served): a set of collision objects answering contact queries.
using System.Collections;
using System.Collections.Generic;

namespace DigitalRune.Geometry.Collisions
{
    /// <summary>
    /// The collision objects of a domain.
    /// </summary>
    public class CollisionObjectCollection : IEnumerable<CollisionObject>
    {
        private readonly List<CollisionObject> _objects = new List<CollisionObject>();

        internal CollisionObjectCollection()
        {
        }

        /// <summary>
        /// Adds a collision object; an object already in the domain is not added again.
        /// </summary>
        public void Add(CollisionObject collisionObject)
        {
            if (collisionObject != null && !_objects.Contains(collisionObject))
            {
                _objects.Add(collisionObject);
            }
        }

        /// <summary>
        /// Removes every collision object.
        /// </summary>
        public void Clear()
        {
            _objects.Clear();
        }

        /// <summary>Enumerates the collision objects.</summary>
        public IEnumerator<CollisionObject> GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Remove(CollisionObject collisionObject)
        {
            _objects.Remove(collisionObject);
        }

        internal CollisionObject[] ToArray()
        {
            return _objects.ToArray();
        }
    }

    /// <summary>
    /// The contact sets of a domain. The stand-in computes contacts only when asked, so this
    /// collection holds nothing.
    /// </summary>
    public class ContactSetCollection
    {
        internal ContactSetCollection()
        {
        }

        /// <summary>
        /// Removes every contact set.
        /// </summary>
        public void Clear()
        {
        }
    }

    /// <summary>
    /// A collision domain: the collision objects and the queries between them. Queries honour
    /// the collision filter of CollisionDetection. Computed contacts: ray with capsule, ray with
    /// triangle mesh, capsule with capsule.
    /// </summary>
    public class CollisionDomain
    {
        internal CollisionDomain()
        {
            CollisionDetection = new CollisionDetection();
            ContactSets = new ContactSetCollection();
            CollisionObjects = new CollisionObjectCollection();
        }

        /// <summary>Gets or sets whether multithreading is used (held only).</summary>
        public bool EnableMultithreading { get; set; }

        /// <summary>Gets the collision detection settings with the filter.</summary>
        public CollisionDetection CollisionDetection { get; private set; }

        /// <summary>Gets the contact sets (always empty in the stand-in).</summary>
        public ContactSetCollection ContactSets { get; private set; }

        /// <summary>Gets the collision objects of the domain.</summary>
        public CollisionObjectCollection CollisionObjects { get; private set; }

        /// <summary>
        /// Returns the contact sets between the object and every other object of the domain whose
        /// pair passes the filter. For a ray that stops at its first hit, only the set with the
        /// nearest hit is returned.
        /// </summary>
        public IEnumerable<ContactSet> GetContacts(CollisionObject collisionObject)
        {
            List<ContactSet> result = new List<ContactSet>();
            if (collisionObject == null)
            {
                return result;
            }

            foreach (CollisionObject other in CollisionObjects.ToArray())
            {
                ContactSet set = GetContacts(collisionObject, other);
                if (set != null)
                {
                    result.Add(set);
                }
            }

            if (result.Count > 1 && ContactComputer.StopsAtFirstHit(collisionObject))
            {
                ContactSet nearest = result[0];
                foreach (ContactSet set in result)
                {
                    if (set[0].PenetrationDepth < nearest[0].PenetrationDepth)
                    {
                        nearest = set;
                    }
                }

                result.Clear();
                result.Add(nearest);
            }

            return result;
        }

        /// <summary>
        /// Returns the contacts between two objects (object A = the first), or null when they
        /// do not touch, when either is null, or when the filter disables their pair.
        /// </summary>
        public ContactSet GetContacts(CollisionObject objectA, CollisionObject objectB)
        {
            if (objectA == null || objectB == null || objectA == objectB)
            {
                return null;
            }

            if (!CollisionDetection.CanCollide(objectA, objectB))
            {
                return null;
            }

            return ContactComputer.Compute(objectA, objectB);
        }

        /// <summary>
        /// Tells whether the object touches any other object of the domain whose pair passes the
        /// filter.
        /// </summary>
        public bool HasContact(CollisionObject collisionObject)
        {
            if (collisionObject == null)
            {
                return false;
            }

            foreach (CollisionObject other in CollisionObjects.ToArray())
            {
                if (GetContacts(collisionObject, other) != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

using System.Collections.Generic;


namespace DigitalRune
{
  /// <summary>
  /// Provides global resource pools.
  /// </summary>
  /// <typeparam name="T">The type of objects in the resource pool.</typeparam>
  /// <remarks>
  /// <para>
  /// <strong>Resource Pools:</strong><br/>
  /// Resource pools are used to serve objects of type <typeparamref name="T"/>. Typically, these 
  /// objects are some kind of collection, list or struct that needs to be allocated very often.
  /// The resource pool manages a list of instances. One instance can be retrieved from the resource 
  /// pool by calling <see cref="ResourcePool{TObject}.Obtain"/>. When the instance is not needed 
  /// anymore it should be returned to the resource pool using 
  /// <see cref="ResourcePool{TObject}.Recycle"/>.
  /// </para>
  /// <para>
  /// <strong>Global Resource Pools:</strong><br/>
  /// <see cref="ResourcePools{T}"/> provides global resource pools. A global resource pool can be
  /// used to temporarily store objects. Any place in the code where resources are needed can
  /// obtain an instance from the global resource pool.
  /// </para>
  /// <para>
  /// <strong>Thread-Safety and Performance:</strong><br/>
  /// By default, resource pools are <see cref="ResourcePool{TObject}.IsThreadSafe">thread-safe</see>. 
  /// Creating thread-safe resource pools has an impact on performance. If a resource pool is only 
  /// used in a single thread, it is always better to allocate all resources directly in the main 
  /// thread and to pass the resources to the other threads. In this case the resource pool does not
  /// need to be thread-safe.
  /// </para>
  /// </remarks>
  public static class ResourcePools<T>
  {
    /// <summary>
    /// Gets the global pool for the standard <see cref="HashSet{T}"/>.
    /// </summary>
    /// <value>The global pool for the standard <see cref="HashSet{T}"/>.</value>
    public static readonly ResourcePool<HashSet<T>> HashSets = new ResourcePool<HashSet<T>>(
      delegate   { return new HashSet<T>(); }, 
      null,
      delegate(HashSet<T> hashSet) { hashSet.Clear(); });

    /// <summary>
    /// Gets the global pool for the standard <see cref="List{T}"/>.
    /// </summary>
    /// <value>The global pool for the standard <see cref="List{T}"/>.</value>
    public static readonly ResourcePool<List<T>> Lists = new ResourcePool<List<T>>(
      delegate   { return new List<T>(); }, 
      null,
      delegate(List<T> list) { list.Clear(); });

    /// <summary>
    /// Gets the global pool for the standard <see cref="Stack{T}"/>.
    /// </summary>
    /// <value>The global pool for the standard <see cref="Stack{T}"/>.</value>
    public static readonly ResourcePool<Stack<T>> Stacks = new ResourcePool<Stack<T>>(
      delegate   { return new Stack<T>(); }, 
      null,
      delegate(Stack<T> stack) { stack.Clear(); });
  }
}

using System;
using System.Collections.Generic;


namespace DigitalRune
{
  /// <summary>
  /// The base of all resource pools; keeps track of them so that they can be cleared together.
  /// </summary>
  public abstract class ResourcePool
  {
    private static readonly List<WeakReference<ResourcePool>> Pools = new List<WeakReference<ResourcePool>>();


    /// <summary>
    /// Initializes a new instance of the <see cref="ResourcePool"/> class and registers it.
    /// </summary>
    protected ResourcePool()
    {
      lock (Pools)
        Pools.Add(new WeakReference<ResourcePool>(this));
    }


    /// <summary>
    /// Removes all pooled instances from all resource pools.
    /// </summary>
    public static void ClearAll()
    {
      lock (Pools)
      {
        foreach (var reference in Pools)
        {
          ResourcePool pool;
          if (reference.TryGetTarget(out pool))
            pool.Clear();
        }

        Pools.RemoveAll(reference => !reference.TryGetTarget(out _));
      }
    }


    /// <summary>
    /// Removes all pooled instances from this resource pool.
    /// </summary>
    public abstract void Clear();
  }


  /// <summary>
  /// Manages a pool of reusable instances of type <typeparamref name="T"/>.
  /// </summary>
  /// <typeparam name="T">The type of the pooled objects.</typeparam>
  public class ResourcePool<T> : ResourcePool where T : class
  {
    private readonly Stack<T> _items = new Stack<T>();
    private readonly Func<T> _create;
    private readonly Action<T> _initialize;
    private readonly Action<T> _uninitialize;


    /// <summary>
    /// Gets or sets a value indicating whether this resource pool is thread-safe.
    /// </summary>
    /// <value><see langword="true"/> if this resource pool is thread-safe (the default).</value>
    public bool IsThreadSafe { get; set; }


    /// <summary>
    /// Initializes a new instance of the <see cref="ResourcePool{T}"/> class.
    /// </summary>
    /// <param name="create">Creates a new instance when the pool is empty.</param>
    /// <param name="initialize">Prepares an instance in <see cref="Obtain"/>; may be <see langword="null"/>.</param>
    /// <param name="uninitialize">Resets an instance in <see cref="Recycle"/>; may be <see langword="null"/>.</param>
    public ResourcePool(Func<T> create, Action<T> initialize, Action<T> uninitialize)
    {
      if (create == null)
        throw new ArgumentNullException("create");

      _create = create;
      _initialize = initialize;
      _uninitialize = uninitialize;
      IsThreadSafe = true;
    }


    /// <summary>
    /// Gets an instance from the pool, or a new one when the pool is empty.
    /// </summary>
    /// <returns>The instance.</returns>
    public T Obtain()
    {
      T item = null;
      if (IsThreadSafe)
      {
        lock (_items)
          if (_items.Count > 0)
            item = _items.Pop();
      }
      else if (_items.Count > 0)
      {
        item = _items.Pop();
      }

      if (item == null)
        item = _create();

      if (_initialize != null)
        _initialize(item);

      return item;
    }


    /// <summary>
    /// Returns an instance to the pool, so that <see cref="Obtain"/> serves it again.
    /// </summary>
    /// <param name="item">The instance; <see langword="null"/> is ignored.</param>
    public void Recycle(T item)
    {
      if (item == null)
        return;

      if (_uninitialize != null)
        _uninitialize(item);

      if (IsThreadSafe)
      {
        lock (_items)
          _items.Push(item);
      }
      else
      {
        _items.Push(item);
      }
    }


    /// <inheritdoc/>
    public override void Clear()
    {
      lock (_items)
        _items.Clear();
    }
  }
}

namespace DigitalRune.Collections
{
  /// <summary>
  /// Specifies the action that a collection reports to an observer.
  /// </summary>
  public enum CollectionChangedAction
  {
    /// <summary>
    /// An object was added to the collection.
    /// </summary>
    Add,

    /// <summary>
    /// An object was removed from the collection.
    /// </summary>
    Remove,

    /// <summary>
    /// An object was replaced in the collection.
    /// </summary>
    Replace,

    /// <summary>
    /// The collection was cleared.
    /// </summary>
    Clear,

    /// <summary>
    /// An object was moved within the collection.
    /// </summary>
    Move,
  }
}

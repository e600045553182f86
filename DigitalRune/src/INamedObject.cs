namespace DigitalRune
{
  /// <summary>
  /// Represents an object that has a name that can be used to retrieve the object.
  /// </summary>
  /// <remarks>
  /// <para>
  /// An object (or widget) with the <see cref="INamedObject"/> interface can be retrieved by name
  /// from a collection.
  /// </para>
  /// <para>
  /// The name of an object does not need to be unique.
  /// </para>
  /// </remarks>
  public interface INamedObject
  {
    /// <summary>
    /// Gets the name of the object.
    /// </summary>
    /// <value>The name of the object.</value>
    string Name { get; }
  }
}

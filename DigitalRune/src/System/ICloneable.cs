namespace System
{
  /// <summary>
  /// Supports cloning, which creates a new instance of a class with the same value as an existing 
  /// instance.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This interface is actually a template for the interface that is already defined in .NET. It 
  /// is defined here to make clear that this interface exists on all platforms (for the XNA 
  /// Framework which does not include the <see cref="ICloneable"/> interface).
  /// </para>
  /// <para>
  /// For XNA Framework projects, the interface is defined with the correct namespace and can be used 
  /// without modifications.
  /// </para>
  /// </remarks>
  public interface ICloneable
  {
    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    object Clone();
  }
}

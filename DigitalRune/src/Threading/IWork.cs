namespace DigitalRune.Threading
{
  /// <summary>
  /// Represents work that can be executed by a <see cref="Task"/>.
  /// </summary>
  public interface IWork
  {
    /// <summary>
    /// Performs the work.
    /// </summary>
    void DoWork();


    /// <summary>
    /// Gets the custom options that specify how execution and dependencies of this work are handled.
    /// </summary>
    /// <value>The custom options.</value>
    WorkOptions Options { get; }
  }
}

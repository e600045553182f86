namespace DigitalRune.Threading
{
  /// <summary>
  /// Custom options that specify how execution and dependencies of <see cref="IWork"/> are handled.
  /// </summary>
  public struct WorkOptions
  {
  }
}

namespace DigitalRune.Threading
{
  /// <summary>
  /// Identifies a piece of <see cref="IWork"/> handed to an <see cref="ITaskScheduler"/>.
  /// </summary>
  public struct Task
  {
  }
}

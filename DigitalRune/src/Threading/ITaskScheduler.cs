namespace DigitalRune.Threading
{
  /// <summary>
  /// Schedule tasks for execution.
  /// </summary>
  public interface ITaskScheduler
  {
    /// <summary>
    /// Schedules the given task for execution.
    /// </summary>
    /// <param name="task">The task to schedule.</param>
    void Schedule(Task task);
  }
}

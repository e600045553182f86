namespace DigitalRune.Undo
{
  /// <summary>
  /// Specifies a change-and-undoable operation.
  /// </summary>
  /// <remarks>
  /// An undoable operation stores all required data to reverse an operation. It is used
  /// for the undo/redo mechanism in design time applications.
  /// <para>
  /// It is strongly recommended that the class name indicates the nature of the action that
  /// has been performed, and that the operation stores additional data that may be
  /// necessary to perform or undo the operation. For example, a MoveForwardUnitOp will need
  /// to store the amount of units to move and possibly a step size or destination point.
  /// </para>
  /// </remarks>
  public interface IUndoableOperation
  {
    /// <summary>
    /// Gets the description of the operation.
    /// </summary>
    /// <value>
    /// The description for the operation; suitable for displaying in a menu. For example, "MoveUp",
    /// "UpdateTransform(), "ChangeColors (Orange)", etc.
    /// </value>
    object Description { get; }


    /// <summary>
    /// Changes the state of the operations (and associated object) to the state before this
    /// operation was executed.
    /// </summary>
    void Undo();


    /// <summary>
    /// Performs the operation. (Usually a "redo" operation which changes the state back to a 
    /// state before <see cref="Undo"/> was called.)
    /// </summary>
    void Do();
  }
}

using System;


namespace DigitalRune.Text
{
  /// <summary>
  /// Specifies options for number conversion.
  /// </summary>
  /// <seealso cref="TextHelper.AppendNumber(System.Text.StringBuilder,float,int,AppendNumberOptions,int,int)"/>
  [Flags]
  public enum AppendNumberOptions
  {
    /// <summary>
    /// No options.
    /// </summary>
    None = 0,

    /// <summary>
    /// Include the positive sign for positive numbers.
    /// </summary>
    PositiveSign = 1,

    /// <summary>
    /// Insert group separators (thousand separators).
    /// </summary>
    NumberGroup = 2,
  }
}

namespace App.Integrity
{
  /// <summary>
  /// Stand-in for the resolver of the check's hidden strings. It decodes nothing and holds no
  /// text, so every string is unresolved and the key check refuses.
  /// </summary>
  internal static class StringResolver
  {
    internal static string GetString(int id)
    {
      return null;
    }
  }
}

// Stand-in for the Indiefreaks.Xna game framework's extended input names (Indiefreaks.Xna
// .InputExtended, not served): only named by the game's using aliases.
namespace Indiefreaks.Xna.InputExtended
{
    /// <summary>
    /// Keyboard keys (only named by the game).
    /// </summary>
    public enum Keys
    {
    }

    /// <summary>
    /// Mouse buttons (only named by the game).
    /// </summary>
    public enum MouseButtons
    {
    }
}

// Stand-in for the Indiefreaks.Xna game framework (not served): the states of a GUI button.

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// The state of a <see cref="Button"/>. The screen sets Selected and Unselected when its selection
    /// moves; the game sets Selected or Active itself when a button is clicked.
    /// </summary>
    public enum ButtonState
    {
        /// <summary>The button does not hold the selection.</summary>
        Unselected,

        /// <summary>The button holds the selection.</summary>
        Selected,

        /// <summary>The button holds the selection and is being edited (set by the game on a click).</summary>
        Active,

        /// <summary>The button is not being edited.</summary>
        Inactive
    }
}

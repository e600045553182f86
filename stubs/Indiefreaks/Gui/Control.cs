// Stand-in for the Indiefreaks.Xna game framework (not served): the base of the GUI controls.
using System;
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// A GUI element placed on a <see cref="Screen"/>. It loads its font or texture when it is added to
    /// a content catalogue, and its position is relative to the screen's X.
    /// </summary>
    public abstract class Control : IContentHost
    {
        private Vector2 _scale = Vector2.One;

        /// <summary>
        /// Raised when the control is clicked (A on the selected button of the focused screen).
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// Horizontal position in pixels, added to the screen's X.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Vertical position in pixels.
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Width in pixels: measured with the font for texts (0 until the font is loaded), the size of
        /// the image otherwise.
        /// </summary>
        public int Width
        {
            get { return MeasureWidth(); }
        }

        /// <summary>
        /// Whether the control is drawn.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Scale of a text (1 is the font's size); for an <see cref="Image"/>, its size in pixels.
        /// </summary>
        public Vector2 Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                _scale = value;
                IsScaleSet = true;
            }
        }

        /// <summary>
        /// True once Scale has been set.
        /// </summary>
        internal bool IsScaleSet { get; private set; }

        /// <summary>
        /// Asks the control to refresh after a change. Sizes are computed when they are read and the
        /// control is drawn from its current values each frame, so there is nothing to refresh.
        /// </summary>
        public void Invalidate()
        {
        }

        /// <summary>
        /// Loads the control's content; called by the catalogue the control is added to.
        /// </summary>
        public virtual void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        }

        /// <summary>
        /// Drops the control's content; called by the catalogue the control is removed from.
        /// </summary>
        public virtual void UnloadContent(IContentCatalogue catalogue)
        {
        }

        /// <summary>
        /// Raises <see cref="Clicked"/>.
        /// </summary>
        internal void RaiseClicked()
        {
            EventHandler handler = Clicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Computes the width in pixels.
        /// </summary>
        internal abstract int MeasureWidth();

        /// <summary>
        /// Draws the control, moved right by offsetX and faded by alpha.
        /// </summary>
        internal abstract void Draw(SpriteBatch spriteBatch, int offsetX, float alpha);

        /// <summary>
        /// True if the font is loaded and still usable (content managers dispose it when they unload).
        /// </summary>
        internal static bool IsUsable(SpriteFont font)
        {
            return font != null && !font.Texture.IsDisposed;
        }

        /// <summary>
        /// True if the texture is loaded and still usable.
        /// </summary>
        internal static bool IsUsable(Texture2D texture)
        {
            return texture != null && !texture.IsDisposed;
        }
    }
}

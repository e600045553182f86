// Stand-in for the Indiefreaks.Xna game framework (not served): how a GUI button looks in one state.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// The look of a <see cref="Button"/> in one state: an optional background texture and the font
    /// of its text. It is loaded with the button that uses it.
    /// </summary>
    public class ButtonSkin
    {
        private readonly string _textureAsset;
        private readonly string _fontAsset;

        /// <summary>
        /// Creates a skin from a background texture asset (null for none) and a font asset.
        /// </summary>
        public ButtonSkin(string textureAsset, string fontAsset)
        {
            _textureAsset = textureAsset;
            _fontAsset = fontAsset;
            BackgroundTextureAlpha = 1f;
        }

        /// <summary>
        /// Opacity of the background texture, 0 to 1.
        /// </summary>
        public float BackgroundTextureAlpha { get; set; }

        /// <summary>
        /// Offset in pixels of the text from the button's position.
        /// </summary>
        public Vector2 TextOffset { get; set; }

        /// <summary>
        /// The loaded background texture, or null.
        /// </summary>
        internal Texture2D Texture { get; private set; }

        /// <summary>
        /// The loaded font, or null.
        /// </summary>
        internal SpriteFont Font { get; private set; }

        /// <summary>
        /// Loads the texture and the font (a content manager loads each asset once).
        /// </summary>
        internal void Load(ContentManager manager)
        {
            if (_textureAsset != null)
            {
                Texture = manager.Load<Texture2D>(_textureAsset);
            }

            if (_fontAsset != null)
            {
                Font = manager.Load<SpriteFont>(_fontAsset);
            }
        }
    }
}

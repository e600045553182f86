// Stand-in for the Indiefreaks.Xna game framework (not served): a line of text drawn with a SpriteFont.
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// A text drawn with a SpriteFont loaded from the content.
    /// </summary>
    public class Label : Control
    {
        private readonly string _fontAsset;
        private SpriteFont _font;

        /// <summary>
        /// Creates a white label with the font asset (for example "Fonts/Tahoma") and text.
        /// </summary>
        public Label(string fontAsset, string text)
        {
            _fontAsset = fontAsset;
            Text = text;
            TextColor = Color.White;
        }

        /// <summary>
        /// The text shown; may change at any time.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The colour of the text.
        /// </summary>
        public Color TextColor { get; set; }

        /// <summary>
        /// Loads the font.
        /// </summary>
        public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            _font = manager.Load<SpriteFont>(_fontAsset);
        }

        /// <summary>
        /// Drops the font.
        /// </summary>
        public override void UnloadContent(IContentCatalogue catalogue)
        {
            _font = null;
        }

        internal override int MeasureWidth()
        {
            if (!IsUsable(_font) || string.IsNullOrEmpty(Text))
            {
                return 0;
            }

            return (int)(_font.MeasureString(Text).X * Scale.X);
        }

        internal override void Draw(SpriteBatch spriteBatch, int offsetX, float alpha)
        {
            if (!IsVisible || !IsUsable(_font) || string.IsNullOrEmpty(Text))
            {
                return;
            }

            spriteBatch.DrawString(_font, Text, new Vector2(offsetX + X, Y), TextColor * alpha, 0f, Vector2.Zero,
                Scale, SpriteEffects.None, 0f);
        }
    }
}

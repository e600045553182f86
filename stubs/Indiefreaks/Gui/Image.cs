// Stand-in for the Indiefreaks.Xna game framework (not served): a texture drawn at a size in pixels.
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// A texture drawn at X, Y, stretched to Scale pixels (its own size while Scale is not set) and
    /// tinted with Color.
    /// </summary>
    public class Image : Control
    {
        /// <summary>
        /// The tint; a field so that the game can set Color.A alone.
        /// </summary>
        public Color Color = Color.White;

        private readonly string _textureAsset;
        private ContentManager _content;
        private Texture2D _texture;

        /// <summary>
        /// Creates an image of the texture asset (for example "Textures/1pixel").
        /// </summary>
        public Image(string textureAsset)
        {
            _textureAsset = textureAsset;
        }

        /// <summary>
        /// Shows the given texture; if it is null, loads this image's own asset into it first (once
        /// the image's content is loaded).
        /// </summary>
        public void TryLoadTexture(ref Texture2D texture)
        {
            if (texture == null && _content != null)
            {
                texture = _content.Load<Texture2D>(_textureAsset);
            }

            if (texture != null)
            {
                _texture = texture;
            }
        }

        /// <summary>
        /// Loads the texture.
        /// </summary>
        public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            _content = manager;
            _texture = manager.Load<Texture2D>(_textureAsset);
        }

        /// <summary>
        /// Drops the texture.
        /// </summary>
        public override void UnloadContent(IContentCatalogue catalogue)
        {
            _texture = null;
        }

        internal override int MeasureWidth()
        {
            if (IsScaleSet)
            {
                return (int)Scale.X;
            }

            return _texture != null ? _texture.Width : 0;
        }

        internal override void Draw(SpriteBatch spriteBatch, int offsetX, float alpha)
        {
            if (!IsVisible || !IsUsable(_texture))
            {
                return;
            }

            Vector2 size = IsScaleSet ? Scale : new Vector2(_texture.Width, _texture.Height);
            Vector2 stretch = new Vector2(size.X / _texture.Width, size.Y / _texture.Height);
            spriteBatch.Draw(_texture, new Vector2(offsetX + X, Y), null, Color * alpha, 0f, Vector2.Zero, stretch,
                SpriteEffects.None, 0f);
        }
    }
}

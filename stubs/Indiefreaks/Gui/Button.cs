// Stand-in for the Indiefreaks.Xna game framework (not served): a selectable GUI button with a text.
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// A text button. Its screen moves the selection between buttons and raises Clicked on the selected
    /// one. It draws with the Normal skin in white, or, while Selected or Active, with the Selected
    /// skin (its background texture, then the text in yellow, orange while Active).
    /// </summary>
    public class Button : Control
    {
        /// <summary>
        /// The skin used while the button is not selected; set by the constructor.
        /// </summary>
        public ButtonSkin Normal;

        /// <summary>
        /// The skin used while the button is Selected or Active; set by the constructor.
        /// </summary>
        public ButtonSkin Selected;

        /// <summary>
        /// Creates an unselected button with the font asset and text, with plain skins of that font.
        /// </summary>
        public Button(string fontAsset, string text)
        {
            Normal = new ButtonSkin(null, fontAsset);
            Selected = new ButtonSkin(null, fontAsset);
            Text = text;
            State = ButtonState.Unselected;
        }

        /// <summary>
        /// The button's state.
        /// </summary>
        public ButtonState State { get; set; }

        /// <summary>
        /// The text shown; may change at any time.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Loads both skins.
        /// </summary>
        public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            if (Normal != null)
            {
                Normal.Load(manager);
            }

            if (Selected != null)
            {
                Selected.Load(manager);
            }
        }

        internal override int MeasureWidth()
        {
            if (Normal == null || !IsUsable(Normal.Font) || string.IsNullOrEmpty(Text))
            {
                return 0;
            }

            return (int)(Normal.Font.MeasureString(Text).X * Scale.X);
        }

        internal override void Draw(SpriteBatch spriteBatch, int offsetX, float alpha)
        {
            if (!IsVisible)
            {
                return;
            }

            bool highlighted = State == ButtonState.Selected || State == ButtonState.Active;
            ButtonSkin skin = highlighted && Selected != null ? Selected : Normal;
            if (skin == null)
            {
                return;
            }

            Vector2 position = new Vector2(offsetX + X, Y);
            if (highlighted && IsUsable(skin.Texture))
            {
                spriteBatch.Draw(skin.Texture, position, Color.White * (skin.BackgroundTextureAlpha * alpha));
            }

            SpriteFont font = IsUsable(skin.Font) ? skin.Font : (Normal != null ? Normal.Font : null);
            if (!IsUsable(font) || string.IsNullOrEmpty(Text))
            {
                return;
            }

            Color color = State == ButtonState.Active ? Color.Orange : (highlighted ? Color.Yellow : Color.White);
            spriteBatch.DrawString(font, Text, position + skin.TextOffset, color * alpha, 0f, Vector2.Zero, Scale,
                SpriteEffects.None, 0f);
        }
    }
}

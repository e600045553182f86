/*
 * Defines a menu button that uses the Tahoma font. A static constructor builds one selected-state
 * skin, with a 75% alpha background texture, and all instances share it. Each instance also moves
 * its normal text left by 34.
 */
#region

using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;

#endregion


namespace Menu_Sample_Windows.Menus
{
    public class MyMenuButton : Button
    {
        private static readonly ButtonSkin SelectedMenuItemSkin;

        static MyMenuButton()
        {
            // The selected text sits 4 pixels lower than the normal text but shares its -34
            // horizontal offset.
            SelectedMenuItemSkin = new ButtonSkin("Textures/SelectedMenuItemBackground", "Fonts/Tahoma")
                                       {
                                           BackgroundTextureAlpha = 0.75f,
                                           TextOffset = new Vector2(-34, 4)
                                       };
        }

        public MyMenuButton(string text)
            : base("Fonts/Tahoma", text)
        {
            Selected = SelectedMenuItemSkin;

            Normal.TextOffset = new Vector2(-34, 0);
        }
    }
}

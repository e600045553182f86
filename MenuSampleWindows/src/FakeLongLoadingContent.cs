#region Using Statements
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Menu_Sample_Windows
{
    /// <summary>
    /// This class is a content host that loads nothing.
    /// </summary>
    public class FakeLongLoadingContent : IContentHost
    {
        #region IContentHost Members

        /// <summary>
        /// <see cref="Indiefreaks.Xna.Core.IContentHost"/>
        /// </summary>
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        }
        /// <summary>
        /// <see cref="Indiefreaks.Xna.Core.IContentHost"/>
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
        #endregion
    }
}

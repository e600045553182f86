// Stand-in for the Indiefreaks.Xna game framework's content catalogue (Indiefreaks.Xna.Core, not
// served): content hosts load through the application's ContentManager at once.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// Something that loads and unloads its content through a catalogue.
    /// </summary>
    public interface IContentHost
    {
        /// <summary>
        /// Loads the host's content.
        /// </summary>
        void LoadContent(IContentCatalogue catalogue, ContentManager manager);

        /// <summary>
        /// Unloads the host's content.
        /// </summary>
        void UnloadContent(IContentCatalogue catalogue);
    }

    /// <summary>
    /// The content hosts of a game state.
    /// </summary>
    public interface IContentCatalogue : IDisposable
    {
        /// <summary>
        /// Adds a host and loads its content at once.
        /// </summary>
        void Add(IContentHost host);

        /// <summary>
        /// Removes a host and unloads its content.
        /// </summary>
        void Remove(IContentHost host);
    }

    /// <summary>
    /// The catalogue of a game state.
    /// </summary>
    internal sealed class ContentCatalogue : IContentCatalogue
    {
        private readonly List<IContentHost> hosts = new List<IContentHost>();
        private readonly Application application;

        public ContentCatalogue(Application application)
        {
            this.application = application;
        }

        public void Add(IContentHost host)
        {
            hosts.Add(host);
            host.LoadContent(this, application.Content);
        }

        public void Remove(IContentHost host)
        {
            if (hosts.Remove(host))
            {
                host.UnloadContent(this);
            }
        }

        /// <summary>
        /// Forgets the hosts (the assets belong to the application's ContentManager, whose Unload
        /// releases them); it does not call their UnloadContent.
        /// </summary>
        public void Dispose()
        {
            hosts.Clear();
        }
    }
}

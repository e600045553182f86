// Stand-in for Indiefreaks.Xna namespaces the game only imports (Indiefreaks.Xna game framework, not
// served): declared empty so the imports resolve.
namespace Indiefreaks.Xna.Components.Scene.Lighting
{
}

namespace Indiefreaks.Xna.Effects
{
}

namespace Indiefreaks.Xna.GameObjects
{
}

namespace Indiefreaks.Xna.Rendering.Attachment
{
}

namespace Indiefreaks.Xna.Rendering.Controls
{
}

namespace Indiefreaks.Xna.Rendering.Graph
{
}

namespace Indiefreaks.Xna.Rendering.Scene
{
}

namespace Indiefreaks.Xna.Rendering.Skybox
{
}

namespace Indiefreaks.Xna.Rendering.Sprites
{
}

namespace Indiefreaks.Xna.States
{
}

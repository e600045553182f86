// Stand-in for the DigitalRune engine (not served): namespaces the game only imports, declared empty.

namespace DigitalRune.Animation.Character
{
}

namespace DigitalRune.Animation.Constraints
{
}

namespace DigitalRune.Animation.Content
{
}

namespace DigitalRune.Animation.ParameterAccess
{
}

namespace DigitalRune.Game
{
}

namespace DigitalRune.Geometry.Collisions.Algorithms
{
}

namespace DigitalRune.Geometry.Partitioning
{
}

namespace DigitalRune.Physics.Constraints
{
}

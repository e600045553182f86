// Stand-in for the IndieFreaks.Xna.SkinnedModelInstancing namespace (not served): MenuSampleGameState
// and LevelLayer import it and use nothing from it, so it is declared empty.

namespace IndieFreaks.Xna.SkinnedModelInstancing
{
}

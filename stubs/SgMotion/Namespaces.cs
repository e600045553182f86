// Stand-in for the lower-case sgMotion namespace of the SgMotion skinned-animation library (not
// served): GameMainState imports it and uses nothing from it, so it is declared empty.

namespace sgMotion
{
}

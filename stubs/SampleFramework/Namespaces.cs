// Stand-in for the SampleFramework sample library (not served): MenuSampleGameState and LevelLayer
// import these namespaces and use nothing from them, so they are declared empty.

namespace SampleFramework
{
}

namespace SampleFramework.Misc
{
}

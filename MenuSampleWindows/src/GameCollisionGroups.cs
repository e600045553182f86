namespace Menu_Sample_Windows
{
    /// <summary>
    /// Collision groups of the CollisionFilter that GameMainState.Initialize sets up.
    /// </summary>
    public enum GameCollisionGroups
    {
        /// <summary>
        /// The player's character; the pair (2, 2) is off.
        /// </summary>
        Player = 2,

        /// <summary>
        /// The camera ray, paired only with the level (19).
        /// </summary>
        CameraRayTest = 18
    }
}

// Stand-in for the SkinnedModelInstancing library (instanced skinned animation, not served): a plain
// stand-in. The model is a blank placeholder: one mesh that draws nothing, and skinning data with a
// placeholder clip under every clip name the zombies play. Each clip has its own rows (30 rows at
// 30 frames per second, the clips one after another with no shared row), so every one-shot clip
// reaches its EndRow and ends.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinnedModelInstancing
{
    /// <summary>
    /// A skinned model drawn by instancing, with its animation data.
    /// </summary>
    public class InstancedSkinnedModel
    {
        private readonly InstancedSkinningData skinningData = new InstancedSkinningData();
        private readonly List<InstancedSkinnedMesh> meshes = new List<InstancedSkinnedMesh>();

        /// <summary>
        /// Creates the placeholder model (the content manager's answer to a missing asset).
        /// </summary>
        public InstancedSkinnedModel(GraphicsDevice graphicsDevice)
        {
            meshes.Add(new InstancedSkinnedMesh());
        }

        /// <summary>The animation data.</summary>
        public InstancedSkinningData SkinningData
        {
            get { return skinningData; }
        }

        /// <summary>The meshes of the model.</summary>
        public IList<InstancedSkinnedMesh> Meshes
        {
            get { return meshes; }
        }

        /// <summary>
        /// Creates the drawing resources; the placeholder needs none.
        /// </summary>
        public void Create(GraphicsDevice graphicsDevice)
        {
        }

        /// <summary>
        /// Releases the drawing resources; the placeholder holds none.
        /// </summary>
        public void Unload()
        {
        }
    }

    /// <summary>
    /// A mesh of an instanced skinned model.
    /// </summary>
    public class InstancedSkinnedMesh
    {
        internal InstancedSkinnedMesh()
        {
        }

        /// <summary>
        /// Draws one instance per transform, blending two animation rows by a weight each.
        /// The placeholder mesh draws nothing.
        /// </summary>
        public void Draw(Matrix[] transforms, int[] animationRows1, int[] animationRows2, float[] lerpWeights, Matrix view, Matrix projection)
        {
        }
    }

    /// <summary>
    /// The animation data of an instanced skinned model: its clips, by name.
    /// </summary>
    public class InstancedSkinningData
    {
        private const int RowsPerClip = 30;
        private const int FramesPerSecond = 30;

        private static readonly string[] clipNames =
        {
            "arise1", "walk", "run", "runFast", "lunaticWalk", "attack1",
            "hitReaction1", "hitReaction2", "death1", "death2", "death3"
        };

        private readonly Dictionary<string, InstancedAnimationClip> animations = new Dictionary<string, InstancedAnimationClip>();

        internal InstancedSkinningData()
        {
            for (int i = 0; i < clipNames.Length; i++)
            {
                int startRow = i * RowsPerClip;
                animations.Add(clipNames[i], new InstancedAnimationClip(startRow, startRow + RowsPerClip - 1, FramesPerSecond));
            }
        }

        /// <summary>The animation clips, by name.</summary>
        public IDictionary<string, InstancedAnimationClip> Animations
        {
            get { return animations; }
        }
    }

    /// <summary>
    /// An animation clip: a range of rows of the animation texture, played at a frame rate.
    /// </summary>
    public class InstancedAnimationClip
    {
        private readonly int startRow;
        private readonly int endRow;
        private readonly int frameRate;

        internal InstancedAnimationClip(int startRow, int endRow, int frameRate)
        {
            this.startRow = startRow;
            this.endRow = endRow;
            this.frameRate = frameRate;
        }

        /// <summary>The first row of the clip.</summary>
        public int StartRow
        {
            get { return startRow; }
        }

        /// <summary>The last row of the clip.</summary>
        public int EndRow
        {
            get { return endRow; }
        }

        /// <summary>The rows played per second.</summary>
        public int FrameRate
        {
            get { return frameRate; }
        }
    }
}

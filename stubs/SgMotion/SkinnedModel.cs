// Stand-in for the SgMotion skinned-animation library (not served): a plain stand-in.
// A skinned model is a blank placeholder: an empty Model, a skeleton that answers every bone name,
// and placeholder animation clips of one second under every clip name the game plays.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SgMotion
{
    /// <summary>
    /// A model with a skeleton and animation clips.
    /// </summary>
    public class SkinnedModel
    {
        private static readonly string[] clipNames =
        {
            "IdleUnarmed", "IdlePistol", "IdleRifle",
            "CrouchIdleUnarmed", "CrouchIdlePistol", "CrouchIdleRifle",
            "WalkUnarmed", "WalkPistol", "WalkRifle",
            "CrouchWalkUnarmed", "CrouchWalkPistol", "CrouchWalkRifle",
            "RunUnarmed", "RunPistol", "RunRifle",
            "StrafeLeftUnarmed", "StrafeLeftPistol", "StrafeLeftRifle",
            "StrafeRightUnarmed", "StrafeRightPistol", "StrafeRightRifle",
            "ReloadPistol", "ReloadRifle", "ThrowGrenade", "ClimbLadder", "Jump",
            "DeathBackwards", "DeathForwards"
        };

        private readonly Model model;
        private readonly SkinnedModelBoneCollection skeletonBones = new SkinnedModelBoneCollection();
        private readonly Dictionary<string, AnimationClip> animationClips = new Dictionary<string, AnimationClip>();

        /// <summary>
        /// Creates the placeholder skinned model (the content manager's answer to a missing asset).
        /// </summary>
        public SkinnedModel(GraphicsDevice graphicsDevice)
        {
            ModelBone root = new ModelBone();
            root.Name = "Root";
            ModelMesh mesh = new ModelMesh(graphicsDevice, new List<ModelMeshPart>());
            root.AddMesh(mesh);
            model = new Model(graphicsDevice, new List<ModelBone> { root }, new List<ModelMesh> { mesh });
            model.Root = root;

            foreach (string name in clipNames)
            {
                animationClips.Add(name, new AnimationClip(TimeSpan.FromSeconds(1)));
            }
        }

        /// <summary>The model drawn with the skeleton's transforms.</summary>
        public Model Model
        {
            get { return model; }
        }

        /// <summary>The skeleton's bones, by name.</summary>
        public SkinnedModelBoneCollection SkeletonBones
        {
            get { return skeletonBones; }
        }

        /// <summary>The animation clips, by name.</summary>
        public IDictionary<string, AnimationClip> AnimationClips
        {
            get { return animationClips; }
        }
    }

    /// <summary>
    /// A bone of a skeleton.
    /// </summary>
    public class SkinnedModelBone
    {
        private readonly int index;

        internal SkinnedModelBone(int index)
        {
            this.index = index;
        }

        /// <summary>The bone's index in the skeleton's transform arrays.</summary>
        public int Index
        {
            get { return index; }
        }
    }

    /// <summary>
    /// The bones of a skeleton, by name. The placeholder answers any name: each new name gets the
    /// next index, in the order the names are first asked for.
    /// </summary>
    public class SkinnedModelBoneCollection
    {
        /// <summary>The number of bones of the placeholder skeleton.</summary>
        internal const int BoneCount = 32;

        private readonly Dictionary<string, SkinnedModelBone> bones = new Dictionary<string, SkinnedModelBone>();

        /// <summary>
        /// The bone called <paramref name="boneName"/>.
        /// </summary>
        public SkinnedModelBone this[string boneName]
        {
            get
            {
                SkinnedModelBone bone;
                if (!bones.TryGetValue(boneName, out bone))
                {
                    bone = new SkinnedModelBone(bones.Count % BoneCount);
                    bones.Add(boneName, bone);
                }
                return bone;
            }
        }
    }

    /// <summary>
    /// An animation clip. The placeholder holds only its duration.
    /// </summary>
    public class AnimationClip
    {
        private readonly TimeSpan duration;

        internal AnimationClip(TimeSpan duration)
        {
            this.duration = duration;
        }

        /// <summary>The length of the clip.</summary>
        internal TimeSpan Duration
        {
            get { return duration; }
        }
    }
}

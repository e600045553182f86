// Stand-in for the SgMotion skinned-animation library (not served): a plain stand-in.
// The controller plays a placeholder clip: it keeps the time in the clip (looping or held at the
// end) and gives each bone the identity pose, turned by its bone controller, times the parent
// transform passed to Update.
using System;
using Microsoft.Xna.Framework;

namespace SgMotion.Controllers
{
    /// <summary>
    /// How key frames are interpolated.
    /// </summary>
    public enum InterpolationMode
    {
        /// <summary>Linear interpolation.</summary>
        Linear,

        /// <summary>Spherical interpolation.</summary>
        Spherical
    }

    /// <summary>
    /// Plays animation clips on a skeleton and gives the bone transforms.
    /// </summary>
    public class AnimationController
    {
        private readonly Matrix[] skinnedBoneTransforms;
        private readonly Matrix[] boneAbsoluteTransforms;
        private readonly Quaternion[] boneControllers;
        private AnimationClip animationClip;
        private TimeSpan time;

        /// <summary>
        /// Creates a controller for the skeleton <paramref name="skeleton"/>.
        /// </summary>
        public AnimationController(SkinnedModelBoneCollection skeleton)
        {
            int count = SkinnedModelBoneCollection.BoneCount;
            skinnedBoneTransforms = new Matrix[count];
            boneAbsoluteTransforms = new Matrix[count];
            boneControllers = new Quaternion[count];
            for (int i = 0; i < count; i++)
            {
                skinnedBoneTransforms[i] = Matrix.Identity;
                boneAbsoluteTransforms[i] = Matrix.Identity;
                boneControllers[i] = Quaternion.Identity;
            }
            Speed = 1f;
        }

        /// <summary>How translations are interpolated.</summary>
        public InterpolationMode TranslationInterpolation { get; set; }

        /// <summary>How orientations are interpolated.</summary>
        public InterpolationMode OrientationInterpolation { get; set; }

        /// <summary>How scales are interpolated.</summary>
        public InterpolationMode ScaleInterpolation { get; set; }

        /// <summary>Whether the clip starts again when it ends; otherwise it holds its end.</summary>
        public bool LoopEnabled { get; set; }

        /// <summary>The playback speed; 1 is the clip's own speed.</summary>
        public float Speed { get; set; }

        /// <summary>The clip playing.</summary>
        public AnimationClip AnimationClip
        {
            get { return animationClip; }
        }

        /// <summary>
        /// The skinning transform of each bone, computed by <see cref="Update"/>. The array is the
        /// controller's own: it is refilled by every Update.
        /// </summary>
        public Matrix[] SkinnedBoneTransforms
        {
            get { return skinnedBoneTransforms; }
        }

        /// <summary>
        /// Plays <paramref name="clip"/> from its start.
        /// </summary>
        public void StartClip(AnimationClip clip)
        {
            animationClip = clip;
            time = TimeSpan.Zero;
        }

        /// <summary>
        /// Changes to <paramref name="clip"/>. The placeholder clips hold no poses, so there is
        /// nothing to blend: the new clip starts at once.
        /// </summary>
        public void CrossFade(AnimationClip clip, TimeSpan fadeTime)
        {
            StartClip(clip);
        }

        /// <summary>
        /// Sets an extra rotation applied to the bone at <paramref name="boneIndex"/>.
        /// </summary>
        public void SetBoneController(int boneIndex, Quaternion rotation)
        {
            boneControllers[boneIndex] = rotation;
        }

        /// <summary>
        /// Advances the clip by <paramref name="elapsedTime"/> times <see cref="Speed"/> and
        /// computes the bone transforms under <paramref name="parent"/>.
        /// </summary>
        public void Update(TimeSpan elapsedTime, Matrix parent)
        {
            if (animationClip != null && Speed > 0f)
            {
                time += TimeSpan.FromTicks((long)(elapsedTime.Ticks * Speed));
                TimeSpan duration = animationClip.Duration;
                if (time >= duration)
                {
                    time = LoopEnabled && duration > TimeSpan.Zero
                        ? TimeSpan.FromTicks(time.Ticks % duration.Ticks)
                        : duration;
                }
            }

            for (int i = 0; i < boneAbsoluteTransforms.Length; i++)
            {
                boneAbsoluteTransforms[i] = Matrix.CreateFromQuaternion(boneControllers[i]) * parent;
                skinnedBoneTransforms[i] = boneAbsoluteTransforms[i];
            }
        }

        /// <summary>
        /// The absolute transform of the bone at <paramref name="boneIndex"/>, from the last Update.
        /// </summary>
        public Matrix GetBoneAbsoluteTransform(int boneIndex)
        {
            return boneAbsoluteTransforms[boneIndex];
        }
    }
}

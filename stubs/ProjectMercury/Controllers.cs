// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// Controllers hold their settings; nothing is triggered or released.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Controllers
{
    /// <summary>
    /// The base of the controllers that act on an emitter's triggers.
    /// </summary>
    public abstract class AbstractController
    {
    }

    /// <summary>
    /// Moves every trigger of its emitter by an offset.
    /// </summary>
    public sealed class TriggerOffsetController : AbstractController
    {
        /// <summary>The offset added to trigger positions.</summary>
        public Vector3 TriggerOffset { get; set; }
    }

    /// <summary>
    /// The controllers of an emitter, in order.
    /// </summary>
    public sealed class ControllerPipeline
    {
        private readonly List<AbstractController> controllers = new List<AbstractController>();

        /// <summary>
        /// The controller at <paramref name="index"/>.
        /// </summary>
        public AbstractController this[int index]
        {
            get { return controllers[index]; }
        }

        /// <summary>
        /// Adds a controller at the end.
        /// </summary>
        public void Add(AbstractController controller)
        {
            controllers.Add(controller);
        }
    }
}

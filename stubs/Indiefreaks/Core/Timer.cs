// Stand-in for the Indiefreaks.Xna game framework's timers and interpolators (Indiefreaks.Xna.Core,
// not served): they run on game time, advanced by Application.Update.
using System;
using System.Collections.Generic;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// Calls back after a delay, once or repeatedly.
    /// </summary>
    public sealed class Timer
    {
        private static readonly List<Timer> running = new List<Timer>();

        private readonly float seconds;
        private readonly bool repeat;
        private readonly Action<Timer> callback;
        private float elapsed;

        private Timer(float seconds, bool repeat, Action<Timer> callback)
        {
            this.seconds = seconds;
            this.repeat = repeat;
            this.callback = callback;
        }

        /// <summary>
        /// Starts a timer that calls <paramref name="callback"/> after <paramref name="seconds"/> of
        /// game time, again every period if <paramref name="repeat"/> is true.
        /// </summary>
        public static Timer Create(float seconds, bool repeat, Action<Timer> callback)
        {
            Timer timer = new Timer(seconds, repeat, callback);
            running.Add(timer);
            return timer;
        }

        /// <summary>
        /// Stops every running timer (a new application starts with none).
        /// </summary>
        internal static void ClearAll()
        {
            running.Clear();
        }

        /// <summary>
        /// Advances every running timer by the elapsed game time.
        /// </summary>
        internal static void UpdateAll(float elapsedSeconds)
        {
            foreach (Timer timer in running.ToArray())
            {
                timer.elapsed += elapsedSeconds;
                if (timer.elapsed < timer.seconds)
                {
                    continue;
                }

                if (timer.repeat)
                {
                    timer.elapsed = timer.seconds > 0f ? timer.elapsed - timer.seconds : 0f;
                }
                else
                {
                    running.Remove(timer);
                }

                if (timer.callback != null)
                {
                    timer.callback(timer);
                }
            }
        }
    }

    /// <summary>
    /// Moves a value from one number to another over a time, calling back at each step and once
    /// when done.
    /// </summary>
    public sealed class Interpolator
    {
        private static readonly List<Interpolator> running = new List<Interpolator>();

        private readonly float from;
        private readonly float to;
        private readonly float seconds;
        private readonly Action<Interpolator> step;
        private readonly Action<Interpolator> completed;
        private float elapsed;

        private Interpolator(float from, float to, float seconds, Action<Interpolator> step, Action<Interpolator> completed)
        {
            this.from = from;
            this.to = to;
            this.seconds = seconds;
            this.step = step;
            this.completed = completed;
            Value = from;
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        public float Value { get; private set; }

        /// <summary>
        /// Gets the progress, from 0 to 1.
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// Starts an interpolation from <paramref name="from"/> to <paramref name="to"/> over
        /// <paramref name="seconds"/> of game time.
        /// </summary>
        public static Interpolator Create(float from, float to, float seconds, Action<Interpolator> step, Action<Interpolator> completed)
        {
            Interpolator interpolator = new Interpolator(from, to, seconds, step, completed);
            running.Add(interpolator);
            return interpolator;
        }

        /// <summary>
        /// Stops every running interpolator (a new application starts with none).
        /// </summary>
        internal static void ClearAll()
        {
            running.Clear();
        }

        /// <summary>
        /// Advances every running interpolator by the elapsed game time.
        /// </summary>
        internal static void UpdateAll(float elapsedSeconds)
        {
            foreach (Interpolator interpolator in running.ToArray())
            {
                interpolator.elapsed += elapsedSeconds;
                interpolator.Progress = interpolator.seconds > 0f ? Math.Min(1f, interpolator.elapsed / interpolator.seconds) : 1f;
                interpolator.Value = interpolator.from + (interpolator.to - interpolator.from) * interpolator.Progress;
                if (interpolator.step != null)
                {
                    interpolator.step(interpolator);
                }

                if (interpolator.Progress >= 1f)
                {
                    running.Remove(interpolator);
                    if (interpolator.completed != null)
                    {
                        interpolator.completed(interpolator);
                    }
                }
            }
        }
    }
}

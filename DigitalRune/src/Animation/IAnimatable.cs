using System.Collections.Generic;


namespace DigitalRune.Animation
{
  /// <summary>
  /// Represents an object whose properties (<see cref="IAnimatableProperty"/>) can be animated.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Animatable properties can be targets of animations (see 
  /// <see cref="AnimationController.AddAnimation(IAnimatableProperty, IAnimation)"/>).
  /// </para>
  /// </remarks>
  public interface IAnimatable : INamedObject
  {
    /// <summary>
    /// Gets all animatable properties.
    /// </summary>
    /// <value>All animatable properties.</value>
    IEnumerable<IAnimatableProperty> AnimatableProperties { get; }

    /// <summary>
    /// Gets the specified animatable property.
    /// </summary>
    /// <param name="name">The name of the animatable property.</param>
    /// <returns>The animatable property.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException">
    /// Could not find an animatable property with the specified name.
    /// </exception>
    IAnimatableProperty GetAnimatableProperty(string name);

    /// <summary>
    /// Gets the specified animatable property.
    /// </summary>
    /// <typeparam name="T">The type of the animatable property.</typeparam>
    /// <param name="name">The name of the animatable property.</param>
    /// <returns>The animatable property.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException">
    /// Could not find an animatable property with the specified name. 
    /// <para>
    /// -or- 
    /// </para>
    /// <para>
    /// The animatable property is not of type <typeparamref name="T"/>.
    /// </para>
    /// </exception>
    IAnimatableProperty<T> GetAnimatableProperty<T>(string name);
  }
}

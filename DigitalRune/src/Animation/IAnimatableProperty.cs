namespace DigitalRune.Animation
{
  /// <summary>
  /// Represents a property of an <see cref="IAnimatable"/> object which can be animated if the
  /// property is public and writable.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The <see cref="IAnimatableProperty"/> interface provides access to properties which can be
  /// animated. It is a common interface for all properties regardless of the property type.
  /// </para>
  /// <para>
  /// An animatable property is not a true object type, it is just a wrapper for a "normal"
  /// property of a class.
  /// </para>
  /// <para>
  /// Type-specific access to the animatable properties (such as <see cref="BaseValue"/> or 
  /// <see cref="EffectiveValue"/>) is given by the generic sub-interface
  /// <see cref="IAnimatableProperty&lt;T&gt;"/>. The <see cref="IAnimatableProperty"/> interface
  /// is more limited because it is not generic.
  /// </para>
  /// </remarks>
  public interface IAnimatableProperty : INamedObject
  {
    /// <summary>
    /// Gets a value indicating whether the animatable property has a <see cref="BaseValue"/>.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if this property has a valid <see cref="BaseValue"/> value; 
    /// otherwise, <see langword="false"/>. 
    /// </value>
    bool HasBaseValue { get; }

    /// <summary>
    /// Gets the base value of the animatable property.
    /// </summary>
    /// <value>The base value of the property which is not animated.</value>
    object BaseValue { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the animatable property has an 
    /// <see cref="EffectiveValue"/>.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the <see cref="EffectiveValue"/> was set; otherwise, 
    /// <see langword="false"/>. 
    /// </value>
    /// <remarks>
    /// If an animation engine calculates an animated value it should stored the result
    /// in <see cref="EffectiveValue"/> and set <see cref="HasEffectiveValue"/> to 
    /// <see langword="true"/>.
    /// <para>
    /// When the animation has ended, an animation engine should reset
    /// <see cref="HasEffectiveValue"/> to <see langword="false"/>.
    /// </para>
    /// </remarks>
    bool HasEffectiveValue { get; set; }

    /// <summary>
    /// Gets the effective (animated) value of the animatable property.
    /// </summary>
    /// <value>The effective (animated) value of the property.</value>
    /// <remarks>
    /// <para>
    /// This property is typically set by an animation engine.
    /// </para>
    /// <para>
    /// When <see cref="HasEffectiveValue"/> is <see langword="false"/>, <see cref="EffectiveValue"/>
    /// should return a default value (e.g. 0 or <see langword="null"/>.
    /// </para>
    /// </remarks>
    object EffectiveValue { get; }
  }


  /// <summary>
  /// Represents a property of an <see cref="IAnimatable"/> object which can be animated if the
  /// property is public and writable.
  /// </summary>
  /// <typeparam name="T">The type of the property.</typeparam>
  /// <remarks>
  /// <para>
  /// The <see cref="IAnimatableProperty&lt;T&gt;"/> interface provides access to properties which 
  /// can be animated. It is derived from <see cref="IAnimatableProperty"/> and allows
  /// type-specific access to the properties.
  /// </para>
  /// <para>
  /// An animatable property is not a true object type, it is just a wrapper for a "normal"
  /// property of a class.
  /// </para>
  /// </remarks>
  public interface IAnimatableProperty<T> : IAnimatableProperty
  {
    /// <summary>
    /// Gets the base value of the animatable property.
    /// </summary>
    /// <value>The base value of the property which is not animated.</value>
    new T BaseValue { get; }

    /// <summary>
    /// Gets the effective (animated) value of the animatable property.
    /// </summary>
    /// <value>The effective (animated) value of the property.</value>
    /// <remarks>
    /// <para>
    /// This property is typically set by an animation engine.
    /// </para>
    /// <para>
    /// When <see cref="IAnimatableProperty.HasEffectiveValue"/> is <see langword="false"/>, 
    /// <see cref="EffectiveValue"/> should return a default value (e.g. 0 or <see langword="null"/>.
    /// </para>
    /// </remarks>
    new T EffectiveValue { get; set; }
  }
}

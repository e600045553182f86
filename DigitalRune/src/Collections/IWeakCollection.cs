using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;


namespace DigitalRune.Collections
{
  /// <summary>
  /// Represents a collection with items that are stored weakly. (Items can be collected
  /// if there are no strong references).  
  /// </summary>
  /// <typeparam name="T">
  /// The type of the items in the collection. Must be a reference type (not a value type).
  /// </typeparam>
  /// <remarks>
  /// <para>
  /// <strong>Purpose:</strong><br/>
  /// A <strong>weak collection</strong> is a <see cref="ICollection&lt;T&gt;"/> that contains 
  /// items that can be garbage collected if there are no strong references. In contrast, 
  /// a standard collection keeps strong references to the items and thus prevents that the 
  /// items will ever be garbage collected.
  /// </para>
  /// <para>
  /// Note that references to the object in the weak collection are still considered as weak 
  /// references, i.e. they don't keep the item alive. This can be useful in some special cases 
  /// where the collection should never keep the items alive. e.g. 
  /// <see cref="IWeakCollection&lt;T&gt;"/> can be used as an observer list for the event pattern.
  /// </para>
  /// <para>
  /// <strong>Alive and Dead Items:</strong><br/>
  /// Items in weak collections are stored as <see cref="WeakReference"/>s. A weak reference
  /// transforms into a normal <strong>strong reference</strong> when the 
  /// <see cref="WeakReference.Target"/> is obtained from the <see cref="WeakReference"/> 
  /// object. Thus, an <see cref="IWeakCollection&lt;T&gt;"/> generates a temporary strong
  /// references when items are enumerated or when items are counted.
  /// </para>
  /// <para>
  /// <strong>Properties and Methods:</strong><br/>
  /// <see cref="IWeakCollection&lt;T&gt;"/> provides properties to list and count strong
  /// and weak references:
  /// <list type="table">
  ///   <listheader>
  ///     <term>Property</term>
  ///     <description>Description</description>
  ///   </listheader>
  ///   <item>
  ///     <term><see cref="CompleteList">CompleteList</see></term>
  ///     <description>Lists all items including all dead references.</description>
  ///   </item>
  ///   <item>
  ///     <term><see cref="CompleteCount">CompleteCount</see></term>
  ///     <description>Counts all items including all dead references.</description>
  ///   </item>
  ///   <item>
  ///     <term><see cref="LiveList">LiveList</see></term>
  ///     <description>
  ///     Lists only the items that are still alive. This list calls <see cref="Purge"/>
  ///     internally to purge dead references.
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <term><see cref="LiveCount">LiveCount</see></term>
  ///     <description>
  ///     Counts only the items that are still alive. This list calls <see cref="Purge"/>
  ///     internally to purge dead references.
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <term><see cref="LiveListWithoutPurge">LiveListWithoutPurge</see></term>
  ///     <description>
  ///     Lists only the items that are still alive. This list  <b>does not</b> call 
  ///     <see cref="Purge"/> internally.
  ///     <para>
  ///     This list can be used when the type <typeparamref name="T"/> implements
  ///     IDispose. The can be disposed when they are dead because they have been
  ///     garbage collected without being properly disposed. To dispose them, 
  ///     <see cref="LiveListWithoutPurge"/> can be enumerated. At the end
  ///     <see cref="Purge"/> can be called manually to remove the dead references.
  ///     </para>
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <term><see cref="LiveCountWithoutPurge">LiveCountWithoutPurge</see></term>
  ///     <description>
  ///     Counts the items that are still alive but without removing dead references.
  ///     </description>
  ///   </item>
  /// </list>
  /// </para>
  /// <para>
  /// <strong>Purging:</strong><br/>
  /// Dead refernces which are no longer need should be cleaned up using <see cref="Purge"/>
  /// to release resources. <see cref="Purge"/> is automatically called by some properties
  /// (e.g. <see cref="LiveList"/>).</para>
  /// <para>
  /// <strong>Thread Safety:</strong><br/>
  /// Implementations are not required to be thread safe.
  /// </para>
  /// </remarks>
  public interface IWeakCollection<T> : ICollection<T> where T : class
  {
    /// <summary>
    /// Gets the list of currently alive items.
    /// </summary>
    /// <value>The alive items.</value>
    /// <remarks>
    /// A new <see cref="ICollection&lt;T&gt;"/> object containing the currently live items is
    /// returned. The list also contains the temporary strong references of the items.
    /// 
    /// <para>
    /// <strong>Care must taken when enumerating over this list.</strong> The relationship between
    /// weak references and strong references is undefined. In most cases it is better to copy 
    /// <see cref="LiveList"/> to another list and enumerate over the copied list.
    /// </para>
    /// </remarks>
    [Pure]
    IEnumerable<T> LiveList { get; }


    /// <summary>
    /// Gets the complete list of items including any dead references.
    /// </summary>
    /// <value>The complete list.</value>
    /// <remarks>
    /// <para>
    /// <see cref="CompleteList"/> returns a list which contains all items, including dead weak
    /// references.
    /// </para>
    /// <para>
    /// <strong>Likely Usage:</strong><br/>
    /// For debugging: Enumerate over all items including weak references to see
    /// whether items are still in the collection but are dead.
    /// </para>
    /// </remarks>
    [Pure]
    IEnumerable<T> CompleteList { get; }


    /// <summary>
    /// Gets the list of currently alive items without purging the weak collection.
    /// </summary>
    /// <value>The currently alive items without purging the weak collection.</value>
    /// <remarks>
    /// <para>
    /// <see cref="LiveListWithoutPurge"/> lists only the live items. Unlike 
    /// <see cref="LiveList"/>, the weak references are not cleared. Items which have 
    /// been collected by the garbage collection as returned as "dead" or "null" references. 
    /// Therefore, the list can contain null values - even for reference types 
    /// <typeparamref name="T"/>.
    /// </para>
    /// <para>
    /// Note that there is no <see cref="ICollection&lt;T&gt;.Remove"/> method that accepts a null 
    /// value. Dead references should be purged using <see cref="Purge"/>.
    /// </para> 
    /// <para>
    /// <strong>Likely Usage:</strong><br/>
    /// For types <typeparamref name="T"/> which implement <see cref="IDisposable"/>:
    /// Before calling <see cref="Purge"/> all dead references can be iterated to dispose
    /// them.
    /// </para>
    /// </remarks>
    [Pure]
    IEnumerable<T> LiveListWithoutPurge { get; }


    /// <summary>
    /// Gets the number of items, including weak references.
    /// </summary>
    /// <value>The complete number of items.</value>
    /// <remarks>
    /// <see cref="CompleteCount"/> counts the all items, including dead weak references.
    /// </remarks>
    [Pure]
    int CompleteCount { get; }



    /// <summary>
    /// Gets the number of dead weak references which should be purged using 
    /// <see cref="Purge"/>.
    /// </summary>
    /// <value>The number of dead weak references.</value>
    [Pure]
    int DeadCount { get; }


    /// <summary>
    /// Gets the number of currently alive items.
    /// </summary>
    /// <value>The number of currently alive items.</value>
    /// <remarks>
    /// This property purges the weak collection. After calling this property no dead references remain.
    /// </remarks>
    [Pure]
    int LiveCount { get; }


    /// <summary>
    /// Gets the number of currently alive items without calling <see cref="Purge"/>.
    /// </summary>
    /// <value>The number of currently alive items.</value>
    /// <remarks>
    /// This property does <b>not</b> call <see cref="Purge"/>. Obsolete weak references
    /// stay in the list.
    /// </remarks>
    [Pure]
    int LiveCountWithoutPurge { get; }


    /// <summary>
    /// Purges the collections by removing dead weak references.
    /// </summary>
    /// <remarks>
    /// Dead references which are not needed cause overhead and should be removed from the
    /// collection using <see cref="Purge"/>.
    /// </remarks>
    void Purge();
  }
}

using System.Collections.Generic;
using System.Linq;

namespace Midavik.Framework.Common.Templates
{
  /// <summary>
  ///   Represents a multilevel node in a tree structure.
  /// </summary>
  /// <typeparam name="T">The type of the value of the node.</typeparam>
  public class TreeNode<T>
  {
    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="TreeNode&lt;T&gt;"/> class.
    /// </summary>
    public TreeNode()
    {
      _parent = null;
      _root = null;
      _value = default(T);
      _level = 0;
      _childNodes = new TreeNodeCollection<T>();
    }

    #endregion

    #region Public methods

    /// <summary>
    ///   Clears the <see cref="ChildNodes"/> collection. Removes all nodes recursively.
    /// </summary>
    /// <see cref="Delete"/>
    public void Clear()
    {
      _childNodes.Clear();
    }

    /// <summary>
    ///   Gets the number of child nodes in the <see cref="ChildNodes"/> collection.
    /// </summary>
    /// <value>
    ///   The number of child nodes in the <see cref="ChildNodes"/> collection.
    /// </value>
    /// <seealso cref="ChildNodes"/>
    public int Count
    {
      get { return _childNodes.Count; }
    }

    /// <summary>
    ///   Appends the specified <see cref="TreeNode&lt;T&gt;"/> to the collection.
    /// </summary>
    /// <param name="child">The <see cref="TreeNode&lt;T&gt;"/> to be appended.</param>
    /// <remarks>
    /// &lt;para&gt;If the specified <paramref name="child"/> was already found in the tree, it is moved from its older place to the new one (uses the Remove method).&lt;/para&gt;
    /// &lt;para&gt;The level and the root of the node are detemined by their parent's level and root.&lt;/para&gt;
    /// </remarks>
    /// <seealso cref="Level"/>
    /// <seealso cref="Root"/>
    public void AppendChild(TreeNode<T> child)
    {
      // Adding before removing matters when the child already belongs to this node: it is first
      // added again, then Remove drops the earlier entry, so it ends at the end of the list once.
      _childNodes.Add(child);

      // Takes care of possible move (exits from its older place).
      if (child._parent != null)
      {
        child._parent._childNodes.Remove(child);
      }

      // Sets the new node properties
      child._parent = this;
      // Root is copied from the parent, which is null unless set through the protected setter, so
      // the new child's root may be null too.
      child._root = _root;
      // The stored level is set here but Level computes the depth from the parents, so this field
      // is never read.
      child._level = _level + 1;
    }

    /// <summary>
    ///   Removes the current node from the tree.
    /// </summary>
    /// <remarks>
    ///   Deletes the node from its parent, and sets its parent to <c>null</c>.
    /// </remarks>
    /// <seealso cref="Clear"/>
    public void Delete()
    {
      // Children of the removed node keep their links to it, so its whole subtree leaves the tree.
      if (_parent != null)
      {
        _parent._childNodes.Remove(this);
      }
      _parent = null;
    }

    #endregion

    #region Public properties

    /// <summary>
    ///   Gets the node's child nodes, as a <see cref="TreeNodeCollection&lt;T&gt;"/>.
    /// </summary>
    /// <value>
    ///   The node's child nodes, as a <see cref="TreeNodeCollection&lt;T&gt;"/>.
    /// </value>
    /// <seealso cref="TreeNodeCollection&lt;T&gt;"/>
    public TreeNodeCollection<T> ChildNodes
    {
      get { return _childNodes; }
    }

    /// <summary>
    ///   Gets or sets the value of the current node.
    /// </summary>
    /// <value>
    ///   The value of the current node.
    /// </value>
    public T Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    ///   Gets the parent of the current node.
    /// </summary>
    /// <value><c>null</c>, if the node is the root or was not appended to any other node yet.</value>
    public TreeNode<T> Parent
    {
      get { return _parent; }
    }

    /// <summary>
    ///   Gets the root node of the tree to which the current node was appened.
    /// </summary>
    /// <value>
    ///   The root node of the tree to which the current node was appened.
    /// </value>
    public TreeNode<T> Root
    {
      get { return _root; }
      protected set { _root = value; }
    }

    /// <summary>
    ///   Gets the level of the node in the tree structure.
    /// </summary>
    /// <value>
    ///   A number, between <c>0</c> and the depth of the tree, inclusive. When the node has no parent, returns <c>-1</c>.
    /// </value>
    public int Level
    {
      // Walks up to the top on each call: -1 for a node with no parent, 0 for a direct child.
      get
      {
        if (_parent != null)
        {
          return 1 + _parent.Level;
        }
        return (-1);
      }
    }

    #endregion

    #region Private fields

    /// <summary>
    ///   The child nodes of the node.
    /// </summary>
    private TreeNodeCollection<T> _childNodes;

    /// <summary>
    ///   The parent of the node.
    /// </summary>
    private TreeNode<T> _parent;

    /// <summary>
    ///   The root node of the node.
    /// </summary>
    private TreeNode<T> _root;

    /// <summary>
    ///   The value of the node.
    /// </summary>
    private T _value;

    /// <summary>
    ///   The level of the node in the tree structure.
    /// </summary>
    private int _level;
    #endregion
  }

  #region TreeNodeCollection

  public class TreeNodeCollection<T> : List<TreeNode<T>>
  {
  }
}
#endregion

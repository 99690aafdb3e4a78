using System.Collections.Generic;

namespace ManagementServer.Helpers.Extensions
{
    /// <summary>
    /// Defines a standard interface for a tree structure and the capability of
    /// returning the parent and child nodes of an object.
    /// </summary>
    /// <typeparam name="T">The type of elements in the tree structure; typically 
    /// a class.
    /// </typeparam>
    public interface ILinqTree<T>
    {
        /// <summary>
        /// Gets the parent of a node in the tree.
        /// </summary>
        T Parent { get; }

        /// <summary>
        /// Returns all children of the current node.
        /// </summary>
        /// <returns>Returns all child nodes of the current node.</returns>
        IEnumerable<T> Children();
    }
}

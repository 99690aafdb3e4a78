using System;
using System.Collections.Generic;
using System.Reflection;

internal abstract partial class AttributedMethodFinder<T> : MemberBase, IMethodSource where T : Attribute
{
    /// <summary>
    /// Yields all the methods of the type that have an attribute of type T.
    /// </summary>
    IEnumerable<MethodMatch> RetrieveMethods(MethodScope scope, MethodOptions options)
    {
        var type = scope.Owner.GetTargetType();
        // Public instance methods only, including public ones inherited from base classes; static
        // methods are skipped.
        foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy))
        {
            // Passing false checks only attributes declared on this method, not ones inherited
            // from overridden base methods.
            if (method.IsDefined(typeof (T), false))
            {
                yield return ConstructMethod(scope, options, method);
            }
        }
    }

}

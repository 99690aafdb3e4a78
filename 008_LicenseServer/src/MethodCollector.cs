/*
 * Gathers the type's public and non-public instance methods that are not special-name and that
 * MethodFilter accepts, then yields them lazily in the order MethodListView gives.
 */
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class MethodCollector
{

    /// <summary>
    /// Yields the type's non-special methods that pass the method filter.
    /// </summary>
    IEnumerable<MethodInfo> RetrieveMethods()
    {
        var methods = new List<MethodInfo>();

        foreach (var method in _type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!method.IsSpecialName && MethodFilter.IsInvokable(method))
                methods.Add(method);
        }

        var listView = new MethodListView(_type, methods);

        // The using block disposes the view's enumerator even when the caller stops iterating
        // early.
        using (var it = listView.GetEnumerator())
        {
            while (it.MoveNext())
            {
                var method = it.Current;

                yield return method;
            }
        }
    }

}

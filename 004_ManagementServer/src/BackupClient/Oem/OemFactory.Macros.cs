/*
 * Walks a deserialized object graph by reflection, recursing through collections and public
 * instance fields and rewriting each string field in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BackupClient.Oem
{
    public partial class OemFactory
    {
        /// <summary>
        /// Expands the macros in every text of the branding description: "$(ProjectDir)" becomes the project
        /// directory when one is given, and %NAME% becomes the environment variable's value.
        /// </summary>
        private static void ExpandMacros(object node, string projectDirectory, HashSet<object> expanded)
        {
            expanded = expanded ?? new HashSet<object>();
            // The set stops revisits, so an object reached twice, or a cycle, is processed once; a
            // null node ends that branch.
            if (node == null || !expanded.Add(node))
            {
                return;
            }

            // Strings are enumerable, so they are excluded here. A string sitting directly in a
            // collection stays unchanged, because only a field can be set back.
            if (node is IEnumerable items && !(node is string))
            {
                foreach (var item in items)
                {
                    ExpandMacros(item, projectDirectory, expanded);
                }
                return;
            }

            foreach (var field in node.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = field.GetValue(node);
                if (value is string text)
                {
                    if (projectDirectory != null)
                    {
                        text = text.Replace("$(ProjectDir)", projectDirectory);
                    }
                    // $(ProjectDir) is replaced first, then %NAME% tokens; a variable that is not
                    // set stays as written.
                    field.SetValue(node, Environment.ExpandEnvironmentVariables(text));
                }
                else
                {
                    ExpandMacros(value, projectDirectory, expanded);
                }
            }
        }
    }
}

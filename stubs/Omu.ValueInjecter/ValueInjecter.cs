// Stand-in for Omu.ValueInjecter (not served by the package registry): the members the project calls,
// InjectFrom(injection, source) and Injections.LoopInjection, which copies same-named properties.
using System;
using System.Linq;
using System.Reflection;
using Omu.ValueInjecter.Injections;

namespace Omu.ValueInjecter
{
    public static class StaticValueInjecter
    {
        /// <summary>Copies values from source into target through the injection; returns target.</summary>
        public static object InjectFrom(this object target, LoopInjection injection, object source)
        {
            injection.Map(source, target);
            return target;
        }
    }
}

namespace Omu.ValueInjecter.Injections
{
    /// <summary>
    /// For each readable source property not in ignoredProps, sets the writable target property
    /// named by GetTargetProp when MatchTypes accepts the pair.
    /// </summary>
    public class LoopInjection
    {
        protected string[] ignoredProps;

        public LoopInjection()
        {
        }

        public LoopInjection(string[] ignoredProps)
        {
            this.ignoredProps = ignoredProps;
        }

        public object Map(object source, object target)
        {
            foreach (var sp in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!sp.CanRead || sp.GetIndexParameters().Length > 0 || (ignoredProps != null && ignoredProps.Contains(sp.Name)))
                {
                    continue;
                }

                var tp = target.GetType().GetProperty(GetTargetProp(sp.Name), BindingFlags.Public | BindingFlags.Instance);
                if (tp != null && tp.CanWrite && tp.GetIndexParameters().Length == 0 && MatchTypes(sp.PropertyType, tp.PropertyType))
                {
                    SetValue(source, target, sp, tp);
                }
            }

            return target;
        }

        protected virtual string GetTargetProp(string sourceName)
        {
            return sourceName;
        }

        protected virtual bool MatchTypes(Type source, Type target)
        {
            return source == target;
        }

        protected virtual void SetValue(object source, object target, PropertyInfo sp, PropertyInfo tp)
        {
            tp.SetValue(target, sp.GetValue(source));
        }
    }
}

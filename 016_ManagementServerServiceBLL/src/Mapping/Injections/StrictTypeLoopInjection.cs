/*
 * A ValueInjecter injection that copies same-named properties without checking their types, and
 * turns a Uri source into its string form when the target is a String.
 */
namespace ManagementServer.Service.BLL.Mapping.Injections
{
    using System;
    using System.Reflection;
    using ManagementServer.Common;
    using Omu.ValueInjecter;
    using Omu.ValueInjecter.Injections;

    public class StrictTypeLoopInjection : LoopInjection
    {
        public StrictTypeLoopInjection(params String[] ignoredProps)
            : base(ignoredProps)
        {
        }

        protected override Boolean MatchTypes(Type source, Type target)
        {
            return true;
        }

        protected override void SetValue(Object source, Object target, PropertyInfo sp, PropertyInfo tp)
        {
            if (sp.PropertyType == typeof(Uri) && tp.PropertyType == typeof(String))
            {
                // A null Uri gives a null string instead of failing; otherwise the result of the
                // Uri's ToString is stored.
                var sourceString = sp.GetValue(source)?.ToString();

                tp.SetValue(target, sourceString);
            }
            else
            {
                base.SetValue(source, target, sp, tp);
            }
        }
    }
}

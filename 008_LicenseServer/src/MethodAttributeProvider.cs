/*
 * Abstract generic base, restricted to attribute types, implementing two interfaces.
 */
using System;

internal abstract class MethodAttributeProvider<TAttribute> : IMethodProvider, IAttributeAware
  where TAttribute : Attribute
{
}

/// <summary>
/// Derives from AttributeSourceBase and adds no members.
/// </summary>
internal sealed class TypeResolver : AttributeSourceBase
{
}

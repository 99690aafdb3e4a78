/// <summary>
/// Exposes display-name and description resource keys looked up against TextFormatterData, with no
/// members of its own.
/// </summary>
[ResourceDisplayName( typeof( TextFormatterData ), "TextFormatterDataDisplayName" )]
[ResourceDescription( typeof( TextFormatterData ), "TextFormatterDataDescription" )]
internal sealed class TextFormatterDataDescriptor : TextFormatterBase
{
}

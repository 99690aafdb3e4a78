/// <summary>
/// Holds two internal string constants that name version numbers, and has no other members.
/// </summary>
internal class ManagementServerServerAdministration_ProcessedByFody
{
    internal const string FodyVersion = "6.3.0.0";
    internal const string PropertyChanged = "2.6.1.0";
}

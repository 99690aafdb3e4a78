// Stand-in for ADOX.ChangeType and ADOX.DataType (ADOX COM interop): OleDbHelper names them in using
// aliases and calls no member of them.
namespace ADOX
{
    public enum ChangeType
    {
    }

    public enum DataType
    {
    }
}

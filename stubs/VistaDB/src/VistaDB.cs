// Stands in for VistaDB (not served): the enums of the VistaDB namespace that the code uses.
namespace VistaDB
{
    /// <summary>
    /// Column types; the code writes their names into CREATE TABLE, which SQLite maps to the same
    /// .NET types when it reads them back.
    /// </summary>
    public enum VistaDBType
    {
        Int, NChar, NText, VarBinary, UniqueIdentifier, SmallInt, BigInt, TinyInt, Decimal, Float, Bit, DateTime
    }

    public enum VistaDBDatabaseOpenMode
    {
        NonexclusiveReadWrite
    }
}

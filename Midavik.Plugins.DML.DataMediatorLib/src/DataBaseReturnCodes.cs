/*
 * Status codes for database operations, zero meaning success.
 */
namespace Midavik.Plugins.DML.DataMediatorLib
{
    public enum DataBaseReturnCodes
    {
        DB_OK = 0,
        DB_UNKNOWN_ERROR = 1,
        DB_CORRUPTER_DB_FILE = 2,
        DB_DB_FILE_NOT_EXISTS = 3
    }

}

/*
 * Wraps an ADO.NET DataTable and stores DML metadata on it as extended properties. The table type
 * goes under "DataTableType", and each column gets a numeric type under "ColumnType" and a
 * precision under "ColumnPrecision", both kept as strings. Column accessors take a zero-based
 * index and answer out-of-range indexes with an empty string, false or 0 instead of throwing.
 * ReadFromVistaDBFile fills the wrapped table from a VistaDB file, then copies the schema's table
 * description and column captions into those same properties so the getters work on loaded data.
 * EnumUtils maps enum members to display text and back.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;

using Midavik.Framework.Common.Enums;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.DML.Common;

namespace Midavik.Plugins.DML.Common
{
    /// <summary>
    /// DMLDataTable - Encapsulates a Data Table (System.Data.DataTable)
    ///     Has some extended Properties with some specific Midavik-DML-Information
    ///             1) Type of the DataTable (Transactions, Units...)
    ///             2) Type and precision of the columns
    /// </summary>
    public class DMLDataTable
    {
        //encapsulates a Data Table
        private DataTable Encapsulated;

        public DataTable DataTable
        {
            // Returns the wrapped instance itself, so edits made through this property change the
            // encapsulated table directly.
            get { return this.Encapsulated; }
        }

        public DMLDataTable(DataTable dt)
        {
            this.Encapsulated = dt;
        }

        public string GetTableName()
        {
            return this.DataTable.TableName;
        }
        public bool SetTableName(string name)
        {
            this.DataTable.TableName = name;
            return true;
        }
        public string GetColumnName(int colNum)
        {
            // An index at or past Count, or below zero, gives an empty string rather than an
            // exception.
            if (colNum >= this.DataTable.Columns.Count) return string.Empty;
            if (colNum < 0) return string.Empty;

            return this.DataTable.Columns[colNum].ColumnName;
        }
        public bool SetColumnName(int colNum, string name)
        {
            // Out-of-range indexes give false and change nothing; true means the name was
            // assigned.
            if (colNum >= this.DataTable.Columns.Count) return false;
            if (colNum < 0) return false;

            this.DataTable.Columns[colNum].ColumnName = name;

            return true;
        }
        public string GetStrTableDmlType()
        {
            //Get Type of the table - this is a extended property
            try
            {
                // Returns ToString() of whatever SetTableDmlType or SetAttribsFromVistaTableSchema
                // stored; a missing key or any exception gives an empty string, which
                // GetTableDmlType maps to UNKNOWN.
                PropertyCollection columns = this.DataTable.ExtendedProperties;
                if (columns.ContainsKey("DataTableType")) return columns["DataTableType"].ToString();
            }
            catch
            {
            }
            return "";
        }
        public DataTableTypes GetTableDmlType()
        {
            //Get Type of the table - this is a extended property - converted to DataTableType
            string strTableDMLType = this.GetStrTableDmlType();

            return StringToDataSeriesType(strTableDMLType);
        }
        public static string DataSeriesTypeToString(DataTableTypes tableType)
        {
            // Any member without a case below, such as UNKNOWN, gives "_", which
            // StringToDataSeriesType maps back to UNKNOWN; TRANSACTIONS gives "Transactions_".
            string result = "_";
            switch (tableType)
            {
                case DataTableTypes.TRANSACTIONS:
                    result = "Transactions_"; break;
                case DataTableTypes.UNITS:
                    result = "Units_"; break;
                case DataTableTypes.STATISTICS:
                    result = "Statistics_"; break;
                case DataTableTypes.GEOCODING:
                    result = "Geocoding_"; break;
                case DataTableTypes.GEOKEYS:
                    result = "GeoKeys_"; break;
                case DataTableTypes.SECURITY:
                    result = "Security_"; break;
            }

            return result;
        }
        public static DataTableTypes StringToDataSeriesType(string strTableType)
        {
            DataTableTypes result = DataTableTypes.UNKNOWN;
            // Two spellings are accepted per type: the suffixed name from DataSeriesTypeToString
            // and the enum member name, which is what ToString yields when SetTableDmlType was
            // given a DataTableTypes value. The match is case-sensitive, so "units", null or empty
            // all give UNKNOWN.
            switch (strTableType)
            {
                case "Transactions_":
                case "TRANSACTIONS":
                    result = DataTableTypes.TRANSACTIONS;
                    break;
                case "Units_":
                case "UNITS":
                    result = DataTableTypes.UNITS;
                    break;
                case "Statistics_":
                case "STATISTICS":
                    result = DataTableTypes.STATISTICS;
                    break;
                case "Geocoding_":
                case "GEOCODING":
                    result = DataTableTypes.GEOCODING;
                    break;
                case "GeoKeys_":
                case "GEOKEYS":
                    result = DataTableTypes.GEOKEYS;
                    break;
                case "Security_":
                case "SECURITY":
                    result = DataTableTypes.SECURITY;
                    break;
            }

            return result;
        }
        public int SetTableDmlType(object tableType)
        {
            //Set Type of the table - as a extended property
            try
            {
                PropertyCollection columns = this.DataTable.ExtendedProperties;
                if (columns.ContainsKey("DataTableType"))
                {
                    // The object is stored as given, not as a string; readers see its ToString().
                    // Returns 1 on success, 0 if the property write throws.
                    columns["DataTableType"] = tableType;
                }
                else
                {
                    columns.Add("DataTableType", tableType);
                }
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        public int SetColumnDmlType(int colNum, int colType)
        {
            //Set Type of the Column - as a extended Property
            try
            {
                if (colNum >= this.DataTable.Columns.Count) return 0;
                if (colNum < 0) return 0;

                PropertyCollection columns = this.DataTable.Columns[colNum].ExtendedProperties;
                if (columns.ContainsKey("ColumnType"))
                {
                    // The code is saved as its decimal string, e.g. 7 becomes "7", which
                    // GetColumnDmlType parses back; updating keeps one entry per key.
                    columns["ColumnType"] = colType.ToString();
                }
                else
                {
                    columns.Add("ColumnType", colType.ToString());
                }
                return 1;
            }
            catch 
            {
            }
            return 0;
        }
        public int GetColumnDmlType(int colNum)
        {
            try
            {
                if (colNum >= this.DataTable.Columns.Count) return 0;
                if (colNum < 0) return 0;

                PropertyCollection columns = this.DataTable.Columns[colNum].ExtendedProperties;
                if (columns.ContainsKey("ColumnType"))
                {
                    // A stored value that is not an integer string, such as a non-numeric caption
                    // copied from a VistaDB schema, throws here and ends as 0. Thus 0 means unset,
                    // unreadable or out of range alike.
                    return Convert.ToInt32(columns["ColumnType"].ToString());
                }
            }
            catch
            { }
            return 0;
        }
        public int GetFirstColNumByDmlType(int colType)
        {
            try
            {
                // Scans left to right and returns the first zero-based index whose type equals
                // colType, or -1; because untyped columns read as 0, a search for 0 also finds
                // them.
                for (int i = 0; i < this.DataTable.Columns.Count; i++)
                {
                    if (this.GetColumnDmlType(i) == colType) return i;
                }
            }
            catch
            { }
            return -1;
        }
        public int GetColCountByDmlType(int colType)
        {
            int count = 0;
            try
            {
                // With three columns typed 5, 0 and 5, a search for 5 counts 2; an exception
                // during the scan returns 0 rather than a partial count.
                for (int i = 0; i < this.DataTable.Columns.Count; i++)
                {
                    if (this.GetColumnDmlType(i) == colType) count++;
                }
            }
            catch
            {
                return 0;
            }
            return count;
        }
        public int SetColumnDmlPrecision(int colNum, int colPrecision)
        {
            try
            {
                if (colNum >= this.DataTable.Columns.Count) return 0;
                if (colNum < 0) return 0;

                // Same update-or-add storage as the column type, under "ColumnPrecision";
                // GetColumnDmlPrecision returns 0 both when nothing is set and when the value does
                // not parse.
                PropertyCollection columns = this.DataTable.Columns[colNum].ExtendedProperties;
                if (columns.ContainsKey("ColumnPrecision"))
                {
                    columns["ColumnPrecision"] = colPrecision.ToString();
                }
                else
                {
                    columns.Add("ColumnPrecision", colPrecision.ToString());
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        public int GetColumnDmlPrecision(int colNum)
        {
            try
            {
                if (colNum >= this.DataTable.Columns.Count) return 0;
                if (colNum < 0) return 0;

                PropertyCollection columns = this.DataTable.Columns[colNum].ExtendedProperties;
                if (columns.ContainsKey("ColumnPrecision"))
                {
                    return Convert.ToInt32(columns["ColumnPrecision"].ToString());
                }
            }
            catch
            { }
            return 0;
        }
        public int SetAttribsFromVistaTableSchema(IVistaDBTableSchema tblSchema)
        {
            //table type (such as Transactions_, ...)
            //column types from the column captions
            try
            {
                //table
                PropertyCollection columns = this.DataTable.ExtendedProperties;
                // Add, unlike the setters' update-or-add, throws if the key already exists, so a
                // second call on the same table returns 0, possibly after some columns were
                // written.
                columns.Add("DataTableType", tblSchema.Description);

                //columns
                for (int i = 0; i < tblSchema.ColumnCount; i++)
                {
                    // The loop runs to the schema's column count but looks each attribute up by
                    // the DataTable column name at the same index. The DataTable needs at least
                    // that many columns named as in the schema; otherwise an exception ends the
                    // loop with 0.
                    IVistaDBColumnAttributes attrib = tblSchema[this.DataTable.Columns[i].ColumnName];
                    columns = this.DataTable.Columns[i].ExtendedProperties;
                    columns.Add("ColumnType", attrib.Caption);
                }
                return 1;
            }
            catch
            { }
            return 0;

        }
        public int ReadFromVistaDBFile(IVistaDBDDA DDA, string dbFile, string tableName)
        {
            try
            {
                // Clear removes rows but keeps columns and their extended properties, so Fill
                // appends into the existing schema and a second read meets the duplicate keys
                // above.
                this.DataTable.Clear();

                // The name is bracket-quoted with any ']' doubled, so a]b becomes [a]]b]; null is
                // treated as empty.
                string sqlQueryString = "select * from [" + (tableName ?? string.Empty).Replace("]", "]]") + "]";

                using (VistaDBConnection myConnect = new VistaDBConnection("Data Source=" + dbFile))
                {
                    //SELECT SQL, Connect
                    VistaDBDataAdapter myAdapt = new VistaDBDataAdapter(sqlQueryString, myConnect);
                    myConnect.Open();

                    myAdapt.Fill(this.DataTable);
                    myConnect.Close();

                    //set enhanced properties from VistaDB file
                    IVistaDBDatabase currDB = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
                    // Its return value is not checked, so a result of 1 means the rows were filled
                    // even if the metadata could not be written.
                    this.SetAttribsFromVistaTableSchema(currDB.TableSchema(tableName));

                    currDB.Close();
                    currDB.Dispose();
                }
                return 1;
            }
            catch (Exception)
            {
                // A failure in connecting, filling or reading the schema returns 0; rows filled
                // before it stay in the table.
                return 0;
            }
        }
    }

    public class EnumUtils
    {
        public static String stringValueOf(Enum value)
        {
            // Looks up the field named by the member, then checks its attributes in priority
            // order: EnumTranslationAttribute resolved through LangTransManager, then
            // DescriptionAttribute, then the bare member name.
            FieldInfo fi = value.GetType().GetField((String)value.ToString());
            System.ComponentModel.DescriptionAttribute[] attributes =
                (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            EnumTranslationAttribute[] attributes2 =
                (Midavik.Framework.Common.Enums.EnumTranslationAttribute[])fi.GetCustomAttributes(typeof(EnumTranslationAttribute), false);
            if (attributes2.Length > 0) return LangTransManager.GetLangTrans(attributes2[0].TranslationKey);

            if (attributes.Length > 0) return attributes[0].Description;
            else return value.ToString();
        }
        public static Object enumValueOf(String value, Type enumType)
        {
            String[] names = Enum.GetNames(enumType);

            foreach (String name in names)
            {
                // Compares the caller's text with each member's stringValueOf result, in the order
                // Enum.GetNames returns, case-sensitively. A member that has a translation or
                // description therefore no longer matches its own name; no match at all throws
                // ArgumentException.
                if (stringValueOf((Enum)Enum.Parse(enumType, name)).Equals(value))
                {
                    return Enum.Parse(enumType, name);
                }
            }

            throw new ArgumentException("The string is not a description or value of the specified enum.");
        }
    } 

}

/*
 * Builds an in-memory lookup table of DML column data types and answers queries about it by
 * integer id, the DML_DATA_TYPES value. The constructor runs Create to define nine columns and
 * then Load to insert one row per type, throwing if either reports false. Every query afterwards
 * reads that shared _table through DataTable.Select or a row scan. Each row carries a category
 * (Unknown, Attribute, Measure, Time, Location, Hidden), display text from
 * EnumUtils.stringValueOf, a short label, a .NET type name, a precision and a scope. The
 * GetColTypeId_ methods are plain enum casts, and two builders return id-to-text subsets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Midavik.Plugins.DML.Common;
using Midavik.Framework.Common.Enums;

namespace Midavik.Plugins.DML.Common.Dictionaries
{
    public class DMLDictionary
    {
        /// <summary>
        /// Created empty, with no columns, by the base constructor; derived dictionaries define its
        /// columns and rows.
        /// </summary>
        protected DataTable _table;

        public DMLDictionary()
        {
            _table = new DataTable();
        }
    }

    public class DMLDataTypesDictionary : DMLDictionary, IDMLDictionary
    {
        public DMLDataTypesDictionary()
            : base()
        {
            // Create must run before Load because Load writes by column name; a false from either
            // becomes a System.Exception, so a constructed instance has the full row set.
            if (!Create())
            {
                throw new System.Exception("Error during creating DMLDataTypesDictionary.");
            }
            if (!Load())
            {
                throw new System.Exception("Error during loading DMLDataTypesDictionary.");
            }
        }

        public bool Create()
        {
            try
            {
                // Clear empties rows only; columns stay, so a second Create on the same instance
                // fails on the duplicate name "ID" and returns false.
                _table.Clear();
                DataColumn dcID = new DataColumn();
                dcID.DataType = System.Type.GetType("System.Int32");
                dcID.ColumnName = "ID";
                // ReadOnly still lets Load set ID on a row from NewRow before Rows.Add. Unique
                // makes a second row with an existing ID throw in Rows.Add, which Load turns into
                // false and the constructor into an exception.
                dcID.ReadOnly = true;
                dcID.Unique = true;
                _table.Columns.Add(dcID);

                DataColumn dcCATEGORY = new DataColumn();
                dcCATEGORY.DataType = System.Type.GetType("System.String");
                dcCATEGORY.ColumnName = "CATEGORY";
                _table.Columns.Add(dcCATEGORY);

                DataColumn dcTYPE = new DataColumn();
                dcTYPE.DataType = System.Type.GetType("System.String");
                dcTYPE.ColumnName = "TYPE";
                _table.Columns.Add(dcTYPE);

                DataColumn dcTYPE_SHORT = new DataColumn();
                dcTYPE_SHORT.DataType = System.Type.GetType("System.String");
                dcTYPE_SHORT.ColumnName = "TYPE_SHORT";
                _table.Columns.Add(dcTYPE_SHORT);

                DataColumn dcTYPE_SYSTEM = new DataColumn();
                dcTYPE_SYSTEM.DataType = System.Type.GetType("System.String");
                dcTYPE_SYSTEM.ColumnName = "TYPE_SYSTEM";
                _table.Columns.Add(dcTYPE_SYSTEM);

                DataColumn dcFORMAT = new DataColumn();
                dcFORMAT.DataType = System.Type.GetType("System.String");
                dcFORMAT.ColumnName = "FORMAT";
                _table.Columns.Add(dcFORMAT);

                DataColumn dcPRECISION = new DataColumn();
                // Holds the value GetPrecisionById returns, e.g. 2 for VALUE_12_05 and 12 for the
                // two WGS84 coordinates.
                dcPRECISION.DataType = System.Type.GetType("System.Int32");
                dcPRECISION.ColumnName = "PRECISION";
                _table.Columns.Add(dcPRECISION);

                DataColumn dcCOMMENT = new DataColumn();
                dcCOMMENT.DataType = System.Type.GetType("System.String");
                dcCOMMENT.ColumnName = "COMMENT";
                _table.Columns.Add(dcCOMMENT);

                DataColumn dcSCOPE = new DataColumn();
                // Loaded rows hold "visible" or "hidden" here; IsTypeHidden tests for the latter.
                dcSCOPE.DataType = System.Type.GetType("System.String");
                dcSCOPE.ColumnName = "SCOPE";
                _table.Columns.Add(dcSCOPE);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool Load()
        {
            try
            {
                // Clearing first makes Load repeatable: rows are replaced, not appended, so
                // reloading does not trip the Unique ID constraint.
                _table.Rows.Clear();
                DataRow dr;

                dr = _table.NewRow();
                // The enum member is converted into the Int32 ID column, which is why lookups
                // elsewhere use the int cast of DML_DATA_TYPES.
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.NOTSET;
                dr["CATEGORY"] = "Unknown";
                // TYPE is display text from EnumUtils.stringValueOf and can be a translation,
                // while TYPE_SHORT is fixed text; GetIdByType matches the former and
                // GetIdByTypeShort the latter.
                dr["TYPE"] =  EnumUtils.stringValueOf(DML_DATA_TYPES.NOTSET);
                dr["TYPE_SHORT"] = "Not set";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.TEXT;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.TEXT);
                dr["TYPE_SHORT"] = "Text";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.COUNTRY;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.COUNTRY);
                dr["TYPE_SHORT"] = "Country";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.ADMIN_REGION;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.ADMIN_REGION);
                dr["TYPE_SHORT"] = "Admin_Region";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible"; _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.CITY;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.CITY);
                dr["TYPE_SHORT"] = "City";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.STREET;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.STREET);
                dr["TYPE_SHORT"] = "Street";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.POST_CODE;
                dr["CATEGORY"] = "Attribute";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.POST_CODE);
                dr["TYPE_SHORT"] = "Post_Code";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                // VALUE_12, VALUE_12_05 and PRECENT are the only rows with category "Measure", the
                // set IsTypeAMeasure accepts.
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.VALUE_12;
                dr["CATEGORY"] = "Measure";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.VALUE_12);
                dr["TYPE_SHORT"] = "12";
                dr["TYPE_SYSTEM"] = "System.Int32";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05;
                dr["CATEGORY"] = "Measure";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.VALUE_12_05);
                dr["TYPE_SHORT"] = "12.05";
                dr["TYPE_SYSTEM"] = "System.Double";
                dr["FORMAT"] = "decimal digits";
                dr["PRECISION"] = 2;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.PRECENT;
                dr["CATEGORY"] = "Measure";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.PRECENT);
                dr["TYPE_SHORT"] = "%";
                dr["TYPE_SYSTEM"] = "System.Double";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 2;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.DATE;
                dr["CATEGORY"] = "Time";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.DATE);
                dr["TYPE_SHORT"] = "Date";
                dr["TYPE_SYSTEM"] = "System.DateTime";
                dr["FORMAT"] = "...";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.WEEK;
                dr["CATEGORY"] = "Time";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.WEEK);
                dr["TYPE_SHORT"] = "Week";
                dr["TYPE_SYSTEM"] = "System.Int32";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.MONTH;
                dr["CATEGORY"] = "Time";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.MONTH);
                dr["TYPE_SHORT"] = "Month";
                dr["TYPE_SYSTEM"] = "System.Int32";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.QUARTER;
                dr["CATEGORY"] = "Time";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.QUARTER);
                dr["TYPE_SHORT"] = "Quarter";
                dr["TYPE_SYSTEM"] = "System.Int32";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.YEAR;
                dr["CATEGORY"] = "Time";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.YEAR);
                dr["TYPE_SHORT"] = "Year";
                dr["TYPE_SYSTEM"] = "System.Int32";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE;
                dr["CATEGORY"] = "Location";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.UNIT_CODE);
                dr["TYPE_SHORT"] = "Unit Code";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "If not in file - Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.WGS84_LONG;
                dr["CATEGORY"] = "Location";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.WGS84_LONG);
                dr["TYPE_SHORT"] = "wgs84_long";
                dr["TYPE_SYSTEM"] = "System.Double";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 12;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.WGS84_LAT;
                dr["CATEGORY"] = "Location";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.WGS84_LAT);
                dr["TYPE_SHORT"] = "wgs84_lat";
                dr["TYPE_SYSTEM"] = "System.Double";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 12;
                dr["COMMENT"] = "Importing calculate automatically";
                dr["SCOPE"] = "visible";
                _table.Rows.Add(dr);

                dr = _table.NewRow();
                // HIDDEN_STRING is the only row with scope "hidden", so among loaded ids
                // IsTypeHidden is true for it alone.
                dr["ID"] = Framework.Common.Enums.DML_DATA_TYPES.HIDDEN_STRING;
                dr["CATEGORY"] = "Hidden";
                dr["TYPE"] = EnumUtils.stringValueOf(DML_DATA_TYPES.HIDDEN_STRING);
                dr["TYPE_SHORT"] = "HiddenString";
                dr["TYPE_SYSTEM"] = "System.String";
                dr["FORMAT"] = "";
                dr["PRECISION"] = 0;
                dr["COMMENT"] = "For inner use";
                dr["SCOPE"] = "hidden";
                _table.Rows.Add(dr);
            }
            catch
            {
                // Any exception while adding rows, including the Unique check on ID, makes Load
                // return false; rows added before it remain in the table.
                return false;
            }
            return true;
        }

        private object GetPropertyById(int id, string propertyName)
        {
            // For id 3 the filter is "ID = 3"; the named column of the first match is returned, or
            // null when no row has that id. ID is unique, so there is at most one match, and an
            // unknown propertyName throws from the row indexer.
            DataRow[] rows = _table.Select("ID = " + id.ToString());
            if (rows.Length > 0)
            {
                return rows[0][propertyName];
            }
            else
            {
                return null;
            }
        }

        public string GetCategoryById(int id)
        {
            object category = GetPropertyById(id, "CATEGORY");
            // Null-checked, so an id with no row gives null here and false from IsTypeAMeasure.
            return category == null ? null : category.ToString();
        }

        public string GetTypeById(int id)
        {
            // Unlike the category and scope getters, this and the TYPE_SHORT, TYPE_SYSTEM and
            // COMMENT getters call ToString on the lookup result, so an id with no row throws
            // NullReferenceException; callers must pass a loaded id.
            return GetPropertyById(id, "TYPE").ToString();
        }

        public string GetTypeShortById(int id)
        {
            return GetPropertyById(id, "TYPE_SHORT").ToString();
        }

        public string GetTypeSystemById(int id)
        {
            return GetPropertyById(id, "TYPE_SYSTEM").ToString();
        }

        public string GetFormatById(int id)
        {
            return null;
        }

        public int GetPrecisionById(int id)
        {
            // Convert.ToInt32 of null returns 0, so an unknown id reads as precision 0 instead of
            // throwing.
            return Convert.ToInt32(GetPropertyById(id, "PRECISION"));
        }

        public string GetCommentById(int id)
        {
            return GetPropertyById(id, "COMMENT").ToString();
        }

        public string GetScopeById(int id)
        {
            object scope = GetPropertyById(id, "SCOPE");
            return scope == null ? null : scope.ToString();
        }

        public int GetIdByType(string type)
        {
            // The value is quoted with single quotes doubled, e.g. O'Neil becomes 'O''Neil', and
            // null searches as empty. Select compares using the table's case sensitivity, false by
            // default, and the first match's id is returned, or -1.
            DataRow[] rows = _table.Select("TYPE = " + "'" + (type ?? string.Empty).Replace("'", "''") + "'");
            if (rows.Length > 0)
            {
                return Convert.ToInt32(rows[0]["ID"].ToString());
            }
            else
            {
                return -1;
            }
        }

        public int GetIdByTypeShort(string typeShort)
        {
            // Same lookup against the fixed labels: "%" yields the PRECENT id, "12.05" the
            // VALUE_12_05 id, and no match gives -1.
            DataRow[] rows = _table.Select("TYPE_SHORT = " + "'" + (typeShort ?? string.Empty).Replace("'", "''") + "'");
            if (rows.Length > 0)
            {
                return Convert.ToInt32(rows[0]["ID"].ToString());
            }
            else
            {
                return -1;
            }
        }

        public bool IsTypeAMeasure(int id)
        {
            string category = GetCategoryById(id);
            if (category == null)
            {
                return false;
            }
            // Exact string equality with "Measure"; Attribute, Time, Location, Hidden and Unknown
            // all give false.
            if (category == "Measure")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsTypeHidden(int id)
        {
            string scope = GetScopeById(id);
            if (scope == null)
            {
                return false;
            }
            // Exact, case-sensitive match on "hidden"; an id with no row gives a null scope and
            // therefore false.
            if (scope == "hidden")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetColTypeId_NotSet()
        {
            // These casts do not read the table and agree with it only because Load stores the
            // same enum members as ID.
            return (int)Framework.Common.Enums.DML_DATA_TYPES.NOTSET;
        }

        public int GetColTypeId_Coutry()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.COUNTRY;
        }

        public int GetColTypeId_AdminRegion()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.ADMIN_REGION;
        }

        public int GetColTypeId_City()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.CITY;
        }

        public int GetColTypeId_Text()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.TEXT;
        }

        public int GetColTypeId_Value1205()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05;
        }

        public int GetColTypeId_Value12()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.VALUE_12;
        }

        public int GetColTypeId_Percent()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.PRECENT;
        }

        public int GetColTypeId_Street()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.STREET;
        }

        public int GetColTypeId_PostCode()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.POST_CODE;
        }

        public int GetColTypeId_HiddenString()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.HIDDEN_STRING;
        }

        public int GetColTypeId_UnitCode()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE;
        }

        public int GetColTypeId_Year()
        {
            return (int)Framework.Common.Enums.DML_DATA_TYPES.YEAR;
        }

        public Dictionary<int, string> GetIdTypeDictionary(bool inclHiddenTypes, bool onlyHiddenTypes)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();

            int id;
            string type;

            foreach (DataRow dr in _table.Rows)
            {
                id = Convert.ToInt32(dr["ID"]);

                // Only the ten types listed here are copied, in table order, with their TYPE text;
                // PRECENT, WEEK, MONTH, QUARTER, YEAR, UNIT_CODE, both coordinates and
                // HIDDEN_STRING are skipped.
                switch (id)
                {
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.NOTSET:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.TEXT:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.COUNTRY:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.ADMIN_REGION:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.CITY:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.STREET:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.POST_CODE:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.VALUE_12:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05:
                    case (int)Framework.Common.Enums.DML_DATA_TYPES.DATE:
                        type = GetTypeById(id);
                        // ID is unique in the table, so Add never meets a duplicate key.
                        dict.Add(id, type);
                        break;
                }
            }
            return dict;
        }

        public Dictionary<int, string> GetIdTypeFilteredDictionary(
            bool bNotSet,
            bool bUnit_Code,
            bool bPost_Code,
            bool bYear,
            bool b12,
            bool b12_05,
            bool bPercent,
            bool bText)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();

            int id;
            string type;

            bool bAddIt = false;

            foreach (DataRow dr in _table.Rows)
            {
                id = Convert.ToInt32(dr["ID"]);
                type = GetTypeById(id);
                // The flags are ORed, each admitting exactly one type id. With b12 and bText true
                // and the rest false, the result holds two entries, VALUE_12 and TEXT, keyed by id
                // with their TYPE text. Types without a flag, such as DATE or CITY, never appear.
                bAddIt = false; ;

                if (bNotSet && id == GetColTypeId_NotSet())
                {
                    bAddIt = true;
                }
                if (bUnit_Code && id == GetColTypeId_UnitCode())
                {
                    bAddIt = true;
                }
                if (bPost_Code && id == GetColTypeId_PostCode())
                {
                    bAddIt = true;
                }
                if (bYear && id == GetColTypeId_Year())
                {
                    bAddIt = true;
                }
                if (bText && id == GetColTypeId_Text())
                {
                    bAddIt = true;
                }
                if (b12 && id == GetColTypeId_Value12())
                {
                    bAddIt = true;
                }
                if (b12_05 && id == GetColTypeId_Value1205())
                {
                    bAddIt = true;
                }
                if (bPercent && id == GetColTypeId_Percent())
                {
                    bAddIt = true;
                }
                if (bAddIt)
                {
                    // Rows are visited in table order and ids are unique, so each admitted type is
                    // added once.
                    dict.Add(id, type);
                }
            }
            return dict;
        }
    }
}

// Stand-in for the services of the Ixlelin framework, which is not available here. Each reads its
// own table; stubs/framework.sql makes them.
namespace Ixlelin.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dot.StreamObject;
    using Ixlelin.Framework.Util;

    /// <summary>A row of named values; a missing name reads "".</summary>
    public class VContexts : Dictionary<String, String>
    {
        public String getValue(String key) { String value; return TryGetValue(key, out value) ? value : ""; }

        public Int32 getInteger(String key) { return new XConvert().ToInt(getValue(key)); }

        /// <summary>1, Y, YES or TRUE.</summary>
        public Boolean getBoolean(String key) { return new[] { "1", "Y", "YES", "TRUE" }.Contains(getValue(key).ToUpperInvariant()); }
    }

    /// <summary>
    /// Stand-in for the sign-in service, which is not rebuilt: the live blocks of logged-on users
    /// are rows of ZZLIVEBLOCK. An unknown block gives empty values, and so no rights.
    /// </summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public String DbName { get; set; }

        public VContexts this[String liveBlock]
        {
            get
            {
                return new StreamContext(DbName).Query("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", liveBlock)
                    .FirstOrDefault() ?? new VContexts();
            }
        }
    }

    public class ZZDocsPermission
    {
        public String ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>True only when a row of ZZDOCSPERM grants the right on the screen to the user.</summary>
        public Boolean AccessRight(String uid, String logonId, String right)
        {
            return Trans.Query("SELECT 1 FROM ZZDOCSPERM WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
        }
    }

    public class ZZDataPermission
    {
        public String ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public String TABLE_NAME { get; set; }
        public String ZZLOGON_ID { get; set; }
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        /// <summary>Loads the user's row of ZZDATAPERM for TABLE_NAME: SECURITY_CODE1..6, SECURITY_RIGHT.</summary>
        public void DataAccessRight() { ACCESS_AUTH = Auth(); }

        /// <summary>When the user has a row for TABLE_NAME, only rows with the user's security codes.</summary>
        public void AccessCondition(Condition objCondition)
        {
            VContexts auth = Auth();
            for (int i = 1; i <= 6; i++)
            {
                if (auth.getValue("SECURITY_CODE" + i) != "") { objCondition.Equals("ZSECURITY_CODE" + i, auth.getValue("SECURITY_CODE" + i)); }
            }
        }

        public void UpdateCondition(Condition objCondition) { AccessCondition(objCondition); }

        public void DeleteCondition(Condition objCondition) { AccessCondition(objCondition); }

        private VContexts Auth()
        {
            return Trans.Query("SELECT * FROM ZZDATAPERM WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
        }
    }

    public class ZZSetting
    {
        public String ZZLOGON_ID { get; set; } = "";
        public StreamContext Trans { get; set; }

        /// <summary>YES or NO from ZZSETTING: the user's row, else the row for all (LOGON_ID ''), else the default.</summary>
        public Boolean getBoolean(String code, String defaultValue)
        {
            VContexts row = Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC", code, ZZLOGON_ID).FirstOrDefault();
            return (row != null ? row.getValue("SETTING_VALUE") : defaultValue) == "YES";
        }
    }

    /// <summary>The screen's configured defaults of its columns (ZZDEFAULT), used when the value is empty or 0.</summary>
    public class ZZDefault
    {
        public String UID_CODE { get; set; }
        public String ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public String ZZLOGON_ID { get; set; }

        public String getDefault(String column, String value)
        {
            if (!String.IsNullOrEmpty(value)) { return value; }
            VContexts row = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column).FirstOrDefault();
            return row != null ? row.getValue("DEFAULT_VALUE") : value;
        }

        public Int32 getDefault(String column, Int32 value) { return value != 0 ? value : new XConvert().ToInt(getDefault(column, "")); }

        public Decimal getDefault(String column, Decimal value) { return value != 0 ? value : new XConvert().ToDecimal(getDefault(column, "")); }
    }

    /// <summary>Numbers the lines linked to a header.</summary>
    public class ZZHDKeyLib
    {
        private String _Column = "";

        public StreamContext Trans { get; set; }
        public String LNK_COLUMN_VALUE { get; set; } = "";
        public String PREFIX_CODE { get; set; }
        public Int32 LAST_NO { get; private set; }
        public String DT_NO { get; private set; }

        public void LNK_COLUMN(String column, String value)
        {
            _Column = column;
            LNK_COLUMN_VALUE = value;
        }

        /// <summary>
        /// LAST_NO: the highest SERIAL_NO of the table's rows with the linked value, plus 1; DT_NO:
        /// the linked value followed by LAST_NO in four digits.
        /// </summary>
        public void getSerial(String table)
        {
            LAST_NO = Trans.Query("SELECT IFNULL(MAX(SERIAL_NO), 0) + 1 AS LAST_NO FROM " + StreamContext.Quote(table)
                + " WHERE " + StreamContext.Quote(_Column) + " = @p0", LNK_COLUMN_VALUE)[0].getInteger("LAST_NO");
            DT_NO = LNK_COLUMN_VALUE + LAST_NO.ToString("0000");
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public Boolean PK_COLUMN_BIT { get; private set; }

        /// <summary>PK_COLUMN_BIT: the column is in the table's primary key.</summary>
        public void getDefault(String table, String column) { PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column); }
    }

    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public String UID_CODE { get; set; }
        public String ZZLiveBlock { get; set; }
        public Int32 Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        /// <summary>Loads the stored query of the code from ZZUSQL.</summary>
        public void Process(String usqlCode)
        {
            VContexts query = Trans.Query("SELECT * FROM ZZUSQL WHERE USQL_CODE = @p0", usqlCode)[0];
            oZZQLite = new ZZQLite(Trans, query.getValue("COLUMNS"), query.getValue("FROM_CLAUSE"), query.getValue("ORDER_BY"));
        }
    }

    /// <summary>A stored query: its columns (TABLE.COLUMN), where clauses joined by AND, and the statement Make builds.</summary>
    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly String _From;
        private readonly String _OrderBy;
        private readonly List<Condition> _Clauses = new List<Condition>();

        internal ZZQLite(StreamContext Trans, String columns, String from, String orderBy)
        {
            _Trans = Trans;
            _From = from;
            _OrderBy = orderBy;
            foreach (String column in columns.Split(';'))
            {
                AttributeMappings.Add(new AttributeMapping { TableName = column.Split('.')[0], ColumnName = column.Split('.')[1] });
            }
        }

        public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
        public String SQLStatement { get; private set; }

        /// <summary>
        /// The column contains the text; kind ZZLOOKUP_ANY_COLUMN: any of the ';'-separated columns
        /// does. Empty columns add nothing.
        /// </summary>
        public void AddXWhereClause(String kind, String columns, String text)
        {
            if (String.IsNullOrEmpty(columns)) { return; }
            Condition objClause = new Condition();
            foreach (String column in kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns })
            {
                objClause.NewCondition().Expression(column, text);
            }
            _Clauses.Add(objClause);
        }

        internal void AddSimpleWhereClause(String column, String value)
        {
            Condition objClause = new Condition();
            objClause.Equals(column, value);
            _Clauses.Add(objClause);
        }

        /// <summary>Builds SQLStatement; its values go to the QueryRows of the same StreamContext that runs it.</summary>
        public void Make()
        {
            List<Object> values = new List<Object>();
            List<String> where = _Clauses.Select(c => c.Sql(values)).Where(s => s != "").ToList();
            SQLStatement = "SELECT " + String.Join(", ", AttributeMappings.Select(m => StreamContext.Quote(m.TableName + "." + m.ColumnName)))
                + " FROM " + _From + (where.Count > 0 ? " WHERE (" + String.Join(") AND (", where) + ")" : "")
                + (_OrderBy != "" ? " ORDER BY " + _OrderBy : "");
            _Trans.Bound[SQLStatement] = values.ToArray();
        }
    }
}

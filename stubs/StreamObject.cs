// Stand-in for Dot.StreamObject, the ORM of the Ixlelin framework, which is not available here:
// entities and queries over SQLite through Mono.Data.Sqlite, every value a parameter.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Dot.StreamObject
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Mono.Data.Sqlite;
    using Ixlelin.Framework;

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        private String _Name;
        public String TableName { get; set; }
        public String ColumnName { get; set; }
        /// <summary>The column's key in a result row: the column name unless set.</summary>
        public String Name
        {
            get { return _Name ?? ColumnName; }
            set { _Name = value; }
        }
    }

    public class EntityObject
    {
        /// <summary>True once the row was found in, or written to, the database.</summary>
        public Boolean Verified { get; set; }

        // The stored columns: properties mapped to a table other than VARIABLE.
        internal IEnumerable<KeyValuePair<AttributeMapping, PropertyInfo>> Columns()
        {
            foreach (PropertyInfo objProperty in GetType().GetProperties())
                foreach (AttributeMapping objMapping in objProperty.GetCustomAttributes(typeof(AttributeMapping), true))
                    if (objMapping.TableName != "VARIABLE")
                        yield return new KeyValuePair<AttributeMapping, PropertyInfo>(objMapping, objProperty);
        }

        internal String Table
        {
            get { return Columns().First().Key.TableName; }
        }
    }

    public class StreamContext
    {
        private readonly SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private Boolean _Writeable;
        // The values of the statements that ZZQLite made, by their text, for the QueryRows that runs them.
        internal readonly Dictionary<String, Object[]> Bound = new Dictionary<String, Object[]>();
        // The key columns of each table read so far; the schema does not change while a context lives.
        private readonly Dictionary<String, List<String>> _Keys = new Dictionary<String, List<String>>();

        /// <summary>Opens the connection string named DbName.</summary>
        public StreamContext(String DbName)
        {
            _Connection = new SqliteConnection(ConfigurationManager.ConnectionStrings[DbName].ConnectionString);
        }

        /// <summary>True: the work runs in a transaction until Commit, RollBack or Close.</summary>
        public Boolean Writeable
        {
            get { return _Writeable; }
            set
            {
                _Writeable = value;
                if (value && _Transaction == null)
                {
                    if (_Connection.State != ConnectionState.Open) { _Connection.Open(); }
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }

        public void Commit()
        {
            _Transaction.Commit();
            _Transaction = null;
            Writeable = _Writeable;
        }

        public void RollBack()
        {
            if (_Transaction != null) { _Transaction.Rollback(); }
            _Transaction = null;
        }

        /// <summary>Ends the connection; work not committed is rolled back.</summary>
        public void Close()
        {
            RollBack();
            _Writeable = false;
            _Connection.Close();
        }

        /// <summary>Fills the entity by its table's key and sets Verified.</summary>
        public void RetrieveEntity(EntityObject objEntity)
        {
            List<Object> values = new List<Object>();
            List<String> names = new List<String>();
            List<Object[]> rows = Select("SELECT * FROM " + Quote(objEntity.Table) + " WHERE " + KeyWhere(objEntity, values), values, names);
            objEntity.Verified = false;
            if (rows.Count > 0) { Fill(objEntity, names, rows[0]); }
        }

        /// <summary>The first entity that matches, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
        {
            return RetrieveEntitys(objCriteria).FirstOrDefault();
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria)
        {
            List<Object> values = new List<Object>();
            List<String> names = new List<String>();
            List<EntityObject> result = new List<EntityObject>();
            foreach (Object[] row in Select(objCriteria.Sql(values), values, names))
            {
                EntityObject objEntity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
                Fill(objEntity, names, row);
                result.Add(objEntity);
            }
            return result;
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
        {
            return RetrieveEntitys(objCriteria).Cast<T>().ToList();
        }

        /// <summary>Inserts the entity when it is not Verified, else updates it by its key.</summary>
        public void SaveChanges(EntityObject objEntity)
        {
            List<Object> values = new List<Object>();
            List<String> columns = new List<String>();
            foreach (KeyValuePair<AttributeMapping, PropertyInfo> column in objEntity.Columns())
            {
                Object value = column.Value.GetValue(objEntity, null);
                values.Add(value is DateTime && (DateTime)value == DateTime.MinValue ? null : value);
                columns.Add(Quote(column.Key.ColumnName));
            }
            if (objEntity.Verified)
            {
                Execute("UPDATE " + Quote(objEntity.Table) + " SET " + String.Join(", ", columns.Select((c, i) => c + " = @p" + i))
                    + " WHERE " + KeyWhere(objEntity, values), values);
            }
            else
            {
                Execute("INSERT INTO " + Quote(objEntity.Table) + " (" + String.Join(", ", columns)
                    + ") VALUES (" + String.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values);
            }
            objEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject objEntity)
        {
            List<Object> values = new List<Object>();
            Execute("DELETE FROM " + Quote(objEntity.Table) + " WHERE " + KeyWhere(objEntity, values), values);
            objEntity.Verified = false;
        }

        /// <summary>The rows of a statement as named values.</summary>
        internal List<VContexts> Query(String sql, params Object[] values)
        {
            List<String> names = new List<String>();
            List<VContexts> result = new List<VContexts>();
            foreach (Object[] row in Select(sql, values, names))
            {
                VContexts objRow = new VContexts();
                for (int i = 0; i < names.Count; i++) { objRow[names[i]] = Convert.ToString(row[i], CultureInfo.InvariantCulture); }
                result.Add(objRow);
            }
            return result;
        }

        /// <summary>The table's primary key columns, as the database declares them.</summary>
        internal List<String> KeyColumns(String table)
        {
            List<String> keys;
            if (!_Keys.TryGetValue(table, out keys))
            {
                keys = Query("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", table).Select(c => c.getValue("name")).ToList();
                _Keys[table] = keys;
            }
            return keys;
        }

        internal List<Object[]> Select(String sql, IList<Object> values, List<String> names)
        {
            try
            {
                using (SqliteCommand objCommand = Command(sql, values))
                using (SqliteDataReader objReader = objCommand.ExecuteReader())
                {
                    List<Object[]> rows = new List<Object[]>();
                    for (int i = 0; i < objReader.FieldCount; i++) { names.Add(objReader.GetName(i)); }
                    while (objReader.Read())
                    {
                        Object[] row = new Object[objReader.FieldCount];
                        objReader.GetValues(row);
                        rows.Add(row);
                    }
                    return rows;
                }
            }
            finally { Done(); }
        }

        private void Execute(String sql, IList<Object> values)
        {
            try
            {
                using (SqliteCommand objCommand = Command(sql, values)) { objCommand.ExecuteNonQuery(); }
            }
            finally { Done(); }
        }

        private SqliteCommand Command(String sql, IList<Object> values)
        {
            if (_Connection.State != ConnectionState.Open) { _Connection.Open(); }
            SqliteCommand objCommand = new SqliteCommand(sql, _Connection, _Transaction);
            for (int i = 0; i < values.Count; i++) { objCommand.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value)); }
            return objCommand;
        }

        // Outside a transaction the connection is held only while a statement runs.
        private void Done()
        {
            if (_Transaction == null) { _Connection.Close(); }
        }

        private String KeyWhere(EntityObject objEntity, List<Object> values)
        {
            List<String> terms = new List<String>();
            foreach (String key in KeyColumns(objEntity.Table))
            {
                values.Add(objEntity.Columns().First(c => c.Key.ColumnName == key).Value.GetValue(objEntity, null));
                terms.Add(Quote(key) + " = @p" + (values.Count - 1));
            }
            return String.Join(" AND ", terms);
        }

        private static void Fill(EntityObject objEntity, List<String> names, Object[] row)
        {
            foreach (KeyValuePair<AttributeMapping, PropertyInfo> column in objEntity.Columns())
            {
                int i = names.IndexOf(column.Key.ColumnName);
                if (i >= 0 && !(row[i] is DBNull))
                {
                    column.Value.SetValue(objEntity, Convert.ChangeType(row[i], column.Value.PropertyType, CultureInfo.InvariantCulture), null);
                }
            }
            objEntity.Verified = true;
        }

        /// <summary>A column name, or TABLE.COLUMN, as a quoted SQL identifier.</summary>
        internal static String Quote(String name)
        {
            return String.Join(".", name.Split('.').Select(p => "\"" + p.Replace("\"", "\"\"") + "\""));
        }
    }

    public class CriteriaRetrieve
    {
        internal readonly Type EntityType;
        private readonly Condition _Condition = new Condition();
        private readonly List<String> _Order = new List<String>();

        public CriteriaRetrieve(Type EntityType)
        {
            this.EntityType = EntityType;
        }

        /// <summary>The most rows to return; 0 returns all.</summary>
        public Int32 Top { get; set; }

        public Condition NewCondition()
        {
            return _Condition;
        }

        public void OrderBy(String column, Boolean ascending)
        {
            _Order.Add(StreamContext.Quote(column) + (ascending ? "" : " DESC"));
        }

        internal String Sql(List<Object> values)
        {
            String where = _Condition.Sql(values);
            return "SELECT * FROM " + StreamContext.Quote(((EntityObject)Activator.CreateInstance(EntityType)).Table)
                + (where == "" ? "" : " WHERE " + where)
                + (_Order.Count == 0 ? "" : " ORDER BY " + String.Join(", ", _Order))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// Terms joined by AND. The sub-conditions made by NewCondition are joined by OR, and that
    /// group by AND with the terms; a sub-condition with no term counts for nothing. An empty
    /// column name adds nothing.
    /// </summary>
    public class Condition
    {
        private readonly List<KeyValuePair<String, Object>> _Terms = new List<KeyValuePair<String, Object>>();
        private readonly List<Condition> _Conditions = new List<Condition>();

        public void Equals(String column, Object value) { Add(column, " = ", value); }

        public void GreaterThan(String column, Object value) { Add(column, " > ", value); }

        public void LessThan(String column, Object value) { Add(column, " < ", value); }

        /// <summary>The column contains the text.</summary>
        public void Expression(String column, String text) { Add(column, " LIKE ", "%" + text + "%"); }

        public Condition NewCondition()
        {
            Condition objCondition = new Condition();
            _Conditions.Add(objCondition);
            return objCondition;
        }

        private void Add(String column, String op, Object value)
        {
            if (!String.IsNullOrEmpty(column)) { _Terms.Add(new KeyValuePair<String, Object>(StreamContext.Quote(column) + op, value)); }
        }

        internal String Sql(List<Object> values)
        {
            List<String> and = new List<String>();
            foreach (KeyValuePair<String, Object> term in _Terms)
            {
                values.Add(term.Value);
                and.Add(term.Key + "@p" + (values.Count - 1));
            }
            List<String> or = _Conditions.Select(c => c.Sql(values)).Where(s => s != "").ToList();
            if (or.Count > 0) { and.Add("((" + String.Join(") OR (", or) + "))"); }
            return String.Join(" AND ", and);
        }
    }

    /// <summary>Runs a statement, values bound as its maker left them, and steps through its rows.</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private List<Object[]> _Rows;
        private Int32 _Index;

        public QueryRows(StreamContext Trans)
        {
            _Trans = Trans;
        }

        public String CommandText { get; set; }

        /// <summary>The most rows to read; 0 reads all.</summary>
        public Int32 Top { get; set; }

        public void Open()
        {
            Object[] values;
            _Trans.Bound.TryGetValue(CommandText, out values);
            _Rows = _Trans.Select(Top > 0 ? "SELECT * FROM (" + CommandText + ") LIMIT " + Top : CommandText, values ?? new Object[0], new List<String>());
            _Index = 0;
        }

        public Boolean EOF
        {
            get { return _Index >= _Rows.Count; }
        }

        public Object this[Int32 i]
        {
            get { return _Rows[_Index][i]; }
        }

        public void MoveNext() { _Index++; }

        public void Close() { _Rows = new List<Object[]>(); }
    }

    /// <summary>A set of rows with declared columns, each row with its PK_DATA.</summary>
    public class Wxf
    {
        internal readonly List<AttributeMapping> Columns = new List<AttributeMapping>();
        internal readonly List<Dictionary<String, Object>> Rows = new List<Dictionary<String, Object>>();
        private Dictionary<String, Object> _Row;

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
        }

        public void XDeclare(AttributeMapping objColumn) { Columns.Add(objColumn); }

        public void XDeclareFinal() { }

        public void AddNew() { _Row = new Dictionary<String, Object>(); }

        public Object this[String name]
        {
            set { _Row[name] = value; }
        }

        public String PK_DATA
        {
            set { _Row["PK_DATA"] = value; }
        }

        /// <summary>Keeps the row.</summary>
        public void Update() { Rows.Add(_Row); }
    }
}

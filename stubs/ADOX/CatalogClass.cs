// Stand-in for ADOX.CatalogClass and its Tables/Columns/Properties collections (ADOX COM interop):
// a table's columns and their AutoIncrement property, read from the key-info schema of an empty
// SELECT on the ADODB connection.
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace ADOX
{
    public class CatalogClass
    {
        public object ActiveConnection { get; set; }

        /// <summary>
        /// ActiveConnection is cast to the ADODB.ConnectionClass stub, so a connection string
        /// throws InvalidCastException here, whereas ADOX accepts one.
        /// </summary>
        public Tables Tables => new Tables(((ADODB.ConnectionClass)ActiveConnection).OleDbConnection);
    }

    public class Tables
    {
        private readonly OleDbConnection connection;

        internal Tables(OleDbConnection connection)
        {
            this.connection = connection;
        }

        public Table this[string name] => new Table(connection, name);
    }

    public class Table
    {
        internal Table(OleDbConnection connection, string name)
        {
            var columns = new List<Column>();
            using (var command = new OleDbCommand("SELECT * FROM [" + name + "] WHERE 1 = 0", connection))
            using (var reader = command.ExecuteReader(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly))
            {
                foreach (DataRow row in reader.GetSchemaTable().Rows)
                {
                    var column = new Column { Name = (string)row["ColumnName"] };
                    // Only AutoIncrement is filled in; ADOX columns also expose the provider's
                    // other properties.
                    column.Properties.Add("AutoIncrement", row["IsAutoIncrement"] is bool b && b);
                    columns.Add(column);
                }
            }

            Columns = new Columns(columns);
        }

        public Columns Columns { get; }
    }

    public class Columns
    {
        private readonly List<Column> columns;

        internal Columns(List<Column> columns)
        {
            this.columns = columns;
        }

        public int Count => columns.Count;

        public Column this[int index] => columns[index];
    }

    public class Column
    {
        public string Name { get; set; }

        public Properties Properties { get; } = new Properties();
    }

    public class Properties
    {
        private readonly Dictionary<string, Property> properties = new Dictionary<string, Property>();

        internal void Add(string name, object value) => properties[name] = new Property { Value = value };

        public Property this[string name] => properties[name];
    }

    public class Property
    {
        public object Value { get; set; }
    }
}

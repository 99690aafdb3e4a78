// Stand-in for WixToolset.Dtf.WindowsInstaller(.Linq) (not served by the package registry): edits the
// Property table of an installer database through the members the project calls. The database file here
// is the Property table in text form, one "Property<TAB>Value" line per row; Commit writes it back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WixToolset.Dtf.WindowsInstaller.Linq;

namespace WixToolset.Dtf.WindowsInstaller
{
    public enum DatabaseOpenMode
    {
        ReadOnly,
        Transact,
        Direct,
        Create,
        CreateDirect
    }
}

namespace WixToolset.Dtf.WindowsInstaller.Linq
{
    public class QDatabase : IDisposable
    {
        private readonly string filePath;

        /// <summary>
        /// Reads a text file of tab-separated rows rather than an installer database; a line with
        /// no tab, or with the tab first, is skipped.
        /// </summary>
        public QDatabase(string filePath, DatabaseOpenMode openMode)
        {
            this.filePath = filePath;
            Properties = new QTable<Property_>();
            if (openMode != DatabaseOpenMode.Create && openMode != DatabaseOpenMode.CreateDirect)
            {
                foreach (var line in File.ReadAllLines(filePath))
                {
                    var separator = line.IndexOf('\t');
                    if (separator > 0)
                    {
                        Properties.Rows.Add(new Property_(Properties) { Property = line.Substring(0, separator), Value = line.Substring(separator + 1) });
                    }
                }
            }
        }

        public QTable<Property_> Properties { get; }

        public void Commit()
        {
            File.WriteAllLines(filePath, Properties.Rows.Select(x => x.Property + "\t" + x.Value));
        }

        public void Dispose()
        {
        }
    }

    internal interface IQTable
    {
        void Insert(QRecord record);

        void Delete(QRecord record);
    }

    public class QTable<TRecord> : IEnumerable<TRecord>, IQTable where TRecord : QRecord
    {
        internal readonly List<TRecord> Rows = new List<TRecord>();

        public TRecord NewRecord()
        {
            return (TRecord)Activator.CreateInstance(typeof(TRecord), this);
        }

        public IEnumerator<TRecord> GetEnumerator()
        {
            return Rows.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Appends without checking the Property key, so a duplicate name gives a second row where
        /// the real database rejects the insert.
        /// </summary>
        void IQTable.Insert(QRecord record)
        {
            Rows.Add((TRecord)record);
        }

        void IQTable.Delete(QRecord record)
        {
            Rows.Remove((TRecord)record);
        }
    }

    public abstract class QRecord
    {
        private readonly IQTable table;

        protected QRecord(object table)
        {
            this.table = (IQTable)table;
        }

        public void Insert()
        {
            table.Insert(this);
        }

        public void Delete()
        {
            table.Delete(this);
        }
    }

    public class Property_ : QRecord
    {
        public Property_(QTable<Property_> table) : base(table)
        {
        }

        public string Property { get; set; }

        public string Value { get; set; }
    }
}

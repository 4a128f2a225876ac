/*
 * Defines a typed DataSet with two tables whose rows are read through typed properties. The
 * overrides in each table make the set create the matching row subclass, so the casts in
 * GetEnumerator and in callers' foreach loops hold. Each GetEnumerator walks the live Rows
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The configuration file (GalvaRix.XML): the actions the report runs and the symbols their
    /// paths may hold, each resolved from a registry value. An action without Enabled is enabled;
    /// a missing TargetFolder or TargetFile reads as empty; other missing values throw when read.
    /// </summary>
    public class DSConfig : DataSet
    {
        public DSConfig()
        {
            // These names become the root and table element names when the set is read or written
            // as XML.
            DataSetName = "DSConfig";
            Actions = new ActionsDataTable();
            ReplaceSymbols = new ReplaceSymbolsDataTable();
            Tables.Add(Actions);
            Tables.Add(ReplaceSymbols);
        }

        public ActionsDataTable Actions { get; }

        public ReplaceSymbolsDataTable ReplaceSymbols { get; }

        public class ActionsDataTable : DataTable
        {
            public ActionsDataTable() : base("Actions")
            {
                Columns.Add("ActionName", typeof(string));
                Columns.Add("Category", typeof(string));
                Columns.Add("Type", typeof(string));
                Columns.Add("Enabled", typeof(bool));
                Columns.Add("SourcePath", typeof(string));
                Columns.Add("AlternateSourcePath", typeof(string));
                Columns.Add("TargetFolder", typeof(string));
                Columns.Add("TargetFile", typeof(string));
                Columns.Add("Recurse", typeof(bool));
                Columns.Add("MaxFileAgeInDays", typeof(long));
            }

            /// <summary>
            /// DataTable itself is not IEnumerable, so foreach over the table finds this public
            /// method and gets typed rows.
            /// </summary>
            public IEnumerator<ActionsRow> GetEnumerator()
            {
                foreach (DataRow row in Rows)
                {
                    yield return (ActionsRow)row;
                }
            }

            /// <summary>
            /// Together with NewRowFromBuilder this makes new and loaded rows ActionsRow objects;
            /// without them the cast in GetEnumerator would throw.
            /// </summary>
            protected override Type GetRowType() => typeof(ActionsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ActionsRow(builder);
        }

        public class ActionsRow : DataRow
        {
            internal ActionsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string ActionName => Get<string>("ActionName");
            public string Category => Get<string>("Category");
            public string Type => Get<string>("Type");
            /// <summary>
            /// IsNull is tested first because Get throws on DBNull; the setter stores a plain bool,
            /// replacing any DBNull.
            /// </summary>
            public bool Enabled { get => IsNull("Enabled") || Get<bool>("Enabled"); set => this["Enabled"] = value; }
            public string SourcePath => Get<string>("SourcePath");
            public string AlternateSourcePath => Get<string>("AlternateSourcePath");
            /// <summary>
            /// Tested for DBNull before Get, which would throw, so these two columns are optional.
            /// </summary>
            public string TargetFolder => IsNull("TargetFolder") ? string.Empty : Get<string>("TargetFolder");
            public string TargetFile => IsNull("TargetFile") ? string.Empty : Get<string>("TargetFile");
            public bool Recurse => Get<bool>("Recurse");
            public long MaxFileAgeInDays => Get<long>("MaxFileAgeInDays");

            /// <summary>
            /// The unboxing cast needs the exact column type, so MaxFileAgeInDays must be read as
            /// long; Get&lt;int&gt; on it would throw InvalidCastException.
            /// </summary>
            private T Get<T>(string column)
            {
                if (IsNull(column))
                {
                    // The message names the column, e.g. 'Recurse', so a missing value in the file
                    // can be traced to its field.
                    throw new StrongTypingException("The value for column '" + column + "' in table 'Actions' is DBNull.", null);
                }
                return (T)this[column];
            }
        }

        public class ReplaceSymbolsDataTable : DataTable
        {
            public ReplaceSymbolsDataTable() : base("ReplaceSymbols")
            {
                Columns.Add("SymbolKey", typeof(string));
                Columns.Add("RegPath", typeof(string));
                Columns.Add("RegValueName", typeof(string));
            }

            public IEnumerator<ReplaceSymbolsRow> GetEnumerator()
            {
                foreach (DataRow row in Rows)
                {
                    yield return (ReplaceSymbolsRow)row;
                }
            }

            protected override Type GetRowType() => typeof(ReplaceSymbolsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReplaceSymbolsRow(builder);
        }

        public class ReplaceSymbolsRow : DataRow
        {
            internal ReplaceSymbolsRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// No DBNull check here: a missing value throws InvalidCastException instead of
            /// StrongTypingException.
            /// </summary>
            public string SymbolKey => (string)this["SymbolKey"];
            public string RegPath => (string)this["RegPath"];
            public string RegValueName => (string)this["RegValueName"];
        }
    }
}

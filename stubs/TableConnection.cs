// Stand-in for the maker's APS library and its database engine: runs on a table file exactly the three
// Local SQL statements the program sends. A field the table lacks changes nothing, and a blank value
// is NULL, which matches neither NOT IN nor =.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using APS.Utilities;

namespace APS.Objects.ParadoxTables
{
    public class TableConnection : IDisposable
    {
        private static readonly Regex DeleteNotIn = new Regex(@"^DELETE FROM '[^']*' T WHERE T\.'([^']*)' NOT IN \(([^)]*)\)$");
        private static readonly Regex ClearNotIn = new Regex(@"^UPDATE '[^']*' T SET T\.'([^']*)' = NULL WHERE T\.'\1' NOT IN \(([^)]*)\)$");
        private static readonly Regex UpdateWhere = new Regex(@"^UPDATE '[^']*' T SET T\.'([^']*)' = (\S+) WHERE T\.'([^']*)' = (\S+)$");
        private readonly TableFile _table;

        public TableConnection(string fileName)
        {
            TableName = fileName;
            _table = TableFile.Read(fileName);
        }

        public string TableName { get; private set; }

        public bool IsOpen { get { return _table != null; } }

        public void StartQuery(string sql)
        {
            Match delete = DeleteNotIn.Match(sql);
            Match notIn = delete.Success ? delete : ClearNotIn.Match(sql);
            Match update = UpdateWhere.Match(sql);

            if (notIn.Success)
            {
                int field = _table.Fields.IndexOf(notIn.Groups[1].Value);
                string[] keep = notIn.Groups[2].Value.Split(',').Select(value => value.Trim()).ToArray();
                Predicate<string[]> other = record => field >= 0 && record[field].Length > 0 && !keep.Contains(record[field]);

                if (delete.Success)
                    _table.Records.RemoveAll(other);
                else
                    foreach (string[] record in _table.Records.FindAll(other))
                        record[field] = string.Empty;
            }
            else if (update.Success)
            {
                int setField = _table.Fields.IndexOf(update.Groups[1].Value);
                int whereField = _table.Fields.IndexOf(update.Groups[3].Value);

                if (setField >= 0 && whereField >= 0)
                    foreach (string[] record in _table.Records.Where(record => record[whereField] == update.Groups[4].Value))
                        record[setField] = update.Groups[2].Value;
            }
            else
                throw new NotSupportedException(string.Format("Statement not supported: {0}", sql));
        }

        public void EndQuery()
        {
            _table.Write();
        }

        public void Dispose() { }
    }
}

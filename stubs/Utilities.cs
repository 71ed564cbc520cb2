// Stand-in for the maker's APS library and its database engine: the database is a folder of table
// files, each a tab-separated text file whose first line names the fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace APS.Utilities
{
    public static class Medilink
    {
        public static string DatabasePath { get { return FullPath("APS_DATABASE_PATH"); } }

        public static string LettersPath { get { return FullPath("APS_LETTERS_PATH"); } }

        private static string FullPath(string variable)
        {
            string path = Environment.GetEnvironmentVariable(variable);

            return string.IsNullOrEmpty(path) ? null : Path.GetFullPath(path);
        }
    }

    public class DatabaseConnection : IDisposable
    {
        public bool IsOpen { get { return Directory.Exists(Medilink.DatabasePath); } }

        public void Dispose() { }
    }

    public class OpenDatabaseException : Exception
    {
        public OpenDatabaseException() : base("The database could not be opened.") { }
    }

    public class OpenTableException : Exception
    {
        public OpenTableException(string tableName) : base(string.Format("The table {0} could not be opened.", tableName)) { }
    }

    /// <summary>
    /// One table file of the database folder. A blank value is NULL.
    /// </summary>
    public class TableFile
    {
        public List<string> Fields;
        public List<string[]> Records;
        private string _path;

        /// <summary>
        /// Returns null when the file is missing or has no header line.
        /// </summary>
        public static TableFile Read(string fileName)
        {
            string path = Path.Combine(Medilink.DatabasePath ?? string.Empty, fileName);
            string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];

            if (lines.Length == 0 || lines[0].Length == 0)
                return null;

            List<string> fields = lines[0].Split('\t').ToList();

            return new TableFile()
            {
                _path = path,
                Fields = fields,
                // Each record holds one value a field, blank where its line is short.
                Records = lines.Skip(1)
                    .Select(line => line.Split('\t').Concat(Enumerable.Repeat(string.Empty, fields.Count)).Take(fields.Count).ToArray())
                    .ToList()
            };
        }

        public void Write()
        {
            File.WriteAllLines(_path, new[] { string.Join("\t", Fields) }.Concat(Records.Select(record => string.Join("\t", record))));
        }
    }
}

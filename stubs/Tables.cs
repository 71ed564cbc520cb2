// Stand-in for the maker's APS library: tables read into rows, cached per table and row type.
using System;
using System.Collections.Generic;
using System.Linq;
using APS.Utilities;

namespace APS.Objects.Tables
{
    public interface IRowTable<TRow>
    {
        IList<TRow> ReadRows();
    }

    public class CachedIRowTable<TTable, TRow> where TTable : IRowTable<TRow>, new()
    {
        public static readonly CachedIRowTable<TTable, TRow> Instance = new CachedIRowTable<TTable, TRow>();
        private IList<TRow> _rows;

        /// <summary>
        /// A null filter keeps every row; refresh reads the table again.
        /// </summary>
        public IList<TRow> ToList(Func<TRow, bool> filter, bool refresh)
        {
            if (_rows == null || refresh)
                _rows = new TTable().ReadRows();

            return _rows.Where(filter ?? (row => true)).ToList();
        }
    }

    public class LetterData
    {
        /// <summary>
        /// The letter's path relative to the letters folder.
        /// </summary>
        public string Filename { get; set; }
    }

    public class LetterTable : IRowTable<LetterData>
    {
        public IList<LetterData> ReadRows()
        {
            TableFile table = TableFile.Read("LETTERS.DB");
            if (table == null)
                throw new OpenTableException("LETTERS.DB");

            int filenameIndex = table.Fields.IndexOf("FILENAME");

            return table.Records.Select(record => new LetterData() { Filename = record[filenameIndex] }).ToList();
        }
    }
}

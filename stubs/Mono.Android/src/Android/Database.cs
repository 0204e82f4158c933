// Stand-in for the Android platform: android.database cursors over rows held in memory.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames)
        {
            _columns = columnNames;
        }

        public void AddRow(object[] columnValues)
        {
            // Rows of any length are kept in this stub, unlike Android's MatrixCursor, whose
            // addRow throws IllegalArgumentException when the value count differs from the column
            // count.
            _rows.Add(columnValues);
        }

        public bool MoveToFirst()
        {
            _position = 0;
            return _rows.Count > 0;
        }

        /// <summary>-1 when there is no such column.</summary>
        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(_columns, columnName);
        }

        /// <summary>Throws, as Android's CursorIndexOutOfBoundsException, when no row is under the cursor.</summary>
        public string GetString(int columnIndex)
        {
            if (_position < 0 || _position >= _rows.Count)
                throw new IndexOutOfRangeException($"Index {_position} requested, with a size of {_rows.Count}");
            return _rows[_position][columnIndex]?.ToString();
        }

        public void Close()
        {
            _rows.Clear();
            _position = -1;
        }

        internal bool Matches(object[] row, string column, string value)
        {
            int i = GetColumnIndex(column);
            return i >= 0 && row[i]?.ToString() == value;
        }
    }
}

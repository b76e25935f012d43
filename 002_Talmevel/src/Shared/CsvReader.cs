/*
 * Reads comma-separated rows from a stream through a TextFieldParser that both constructors set to
 * a comma delimiter. ReadLine returns one row's fields, or null once the data runs out. ReadLines
 * gathers rows into a list until the count is met or the data ends. The parser is released through
 * the SafeDisposable cleanup override.
 */
using Microsoft.VisualBasic.FileIO;
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Talmevel.Shared
{
    public class CsvReader : SafeDisposable
    {
        private TextFieldParser textFieldParser;

        public CsvReader(Stream stream)
        {
            ChkArg.IsNotNull(stream, "stream");

            textFieldParser = new TextFieldParser(stream);
            textFieldParser.SetDelimiters(",");
        }

        public CsvReader(Stream stream, Encoding encoding)
        {
            ChkArg.IsNotNull(stream, "stream");

            textFieldParser = new TextFieldParser(stream, encoding);
            textFieldParser.SetDelimiters(",");
        }

        public bool EndOfStream
        {
            get
            {
                return textFieldParser.EndOfData;
            }
        }

        /// <summary>Reads the next row of data from the CSV file.</summary>
        /// <returns>An array of strings or null as indication of end of stream.</returns>
        public string[] ReadLine()
        {
            string[] row = null;

            if (!textFieldParser.EndOfData)
            {
                row = textFieldParser.ReadFields();
            }

            return row;
        }

        /// <summary>Reads the next count rows of data from the CSV file.</summary>
        /// <returns>An enumerable of arrays of strings.</returns>
        public IEnumerable<string[]> ReadLines(int count)
        {
            ChkArg.IsGreaterThan(count, 0, "count must be greater than zero.");

            List<string[]> rows = new List<string[]>();

            // Stops early at end of data, so the list may hold fewer than count rows, and is empty
            // when nothing is left.
            while (!EndOfStream && rows.Count < count)
            {
                rows.Add(ReadLine());
            }

            return rows;
        }

        protected override void CleanupDisposableObjects()
        {
            lock (this)
            {
                // The null check and reset keep a second cleanup call from disposing the parser
                // twice.
                if (textFieldParser != null)
                {
                    textFieldParser.Dispose();
                    textFieldParser = null;
                }
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}

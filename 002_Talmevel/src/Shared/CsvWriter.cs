/*
 * Writes rows of values as comma-separated text to a stream through a StreamWriter. WriteLine
 * joins each value's quoted or plain text with commas and ends the row. It flushes at once when
 * AutoFlush is set; otherwise the text waits in the writer until Flush or disposal. Cleanup
 * flushes, then disposes the writer.
 */
using Talmevel.Common;
using System;
using System.IO;
using System.Text;

namespace Talmevel.Shared
{
    public class CsvWriter : SafeDisposable
    {
        private StreamWriter writer;
        private bool autoFlush;

        public CsvWriter(Stream stream)
        {
            ChkArg.IsNotNull(stream, "stream");

            writer = new StreamWriter(stream);
        }

        public CsvWriter(Stream stream, Encoding encoding)
        {
            ChkArg.IsNotNull(stream, "stream");

            writer = new StreamWriter(stream, encoding);
        }

        public bool AutoFlush
        {
            get
            {
                return autoFlush;
            }

            set
            {
                autoFlush = value;
            }
        }

        public void WriteLine(params object[] values)
        {
            ChkArg.IsNotNull(values, "values");

            int index = 0;
            // A comma goes before every value but the first; an empty values array writes just a
            // line break.
            foreach (object item in values)
            {
                if (index > 0)
                {
                    writer.Write(",");
                }

                index++;

                WriteValue(item);
            }

            writer.WriteLine();

            if (autoFlush)
            {
                writer.Flush();
            }
        }

        public void Flush()
        {
            if (writer != null)
            {
                writer.Flush();
            }
        }

        private void WriteValue(object value)
        {
            // Null values and values whose ToString is empty write nothing, so the row keeps an
            // empty field between commas.
            if (value != null)
            {
                String valueString = value.ToString();

                if (!String.IsNullOrEmpty(valueString))
                {
                    bool quoteString = false;

                    if (valueString.Contains(","))
                    {
                        quoteString = true;
                    }

                    if (valueString.Contains("\r") || valueString.Contains("\n"))
                    {
                        quoteString = true;
                    }

                    // Quotes are doubled and the field wrapped, so a"b is written as "a""b";
                    // commas and line breaks only trigger the wrapping.
                    if (valueString.Contains("\""))
                    {
                        quoteString = true;

                        valueString = valueString.Replace("\"", "\"\"");
                    }

                    if (quoteString)
                    {
                        writer.Write("\"");
                    }

                    writer.Write(valueString);

                    if (quoteString)
                    {
                        writer.Write("\"");
                    }
                }
            }
        }

        protected override void CleanupDisposableObjects()
        {
            lock (this)
            {
                if (writer != null)
                {
                    // Flushing first gets buffered text out before disposal; disposing a
                    // StreamWriter also closes the stream it was given.
                    writer.Flush();
                    writer.Dispose();
                    writer = null;
                }
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}

/*
 * Checks the CsvReadWrite library without the program harness. It writes a row with CsvWriter to a
 * temporary file and reads it back with CsvReader. It also reads quoted rows from a file and from
 * a StringBuilder, and uses a StreamReader.ReadLine overload that splits on a delimiter string.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvReadWrite;
using Xunit;

namespace HT_CheckProcess.Tests
{
    /// <summary>The CsvReadWrite library.</summary>
    public class CsvTests
    {
        readonly string path = Path.GetTempFileName();

        [Fact]
        public void WriterQuotesFieldsWithACommaOrAQuoteAndTheReaderReadsThemBack()
        {
            List<string> row = new List<string> { "PART-A", "box, small", "say \"hi\"", "a,\"b\",c" };
            using (CsvWriter writer = new CsvWriter(path))
                writer.WriteRow(row);
            // Worked example: PART-A stays bare. A field with a comma or a quote is wrapped in
            // quotes, and each inner quote is doubled, so say "hi" becomes "say ""hi""".
            Assert.Equal("PART-A,\"box, small\",\"say \"\"hi\"\"\",\"a,\"\"b\"\",c\"", File.ReadAllLines(path)[0]);
            using (CsvReader reader = new CsvReader(path))
                Assert.Equal(row, reader.ReadRow());
        }

        [Fact]
        public void ReaderReadsRowsWithQuotesTrimmed()
        {
            // Double quotes and single quotes are both trimmed. The port stays the string "1433".
            File.WriteAllText(path, "\"07\",'127.0.0.1',1433\nB,C\n");
            using (CsvReader reader = new CsvReader(path))
                Assert.Equal(new[] { new List<string> { "07", "127.0.0.1", "1433" }, new List<string> { "B", "C" } }, reader.ReadToEnd());
            using (CsvReader reader = new CsvReader(new StringBuilder("B,C\n")))
                Assert.Equal(new[] { new List<string> { "B", "C" } }, reader.ReadToEnd());
        }

        [Fact]
        public void ReadLineSplitsOnTheGivenDelimiter()
        {
            // A single | stays inside a field, so cd|e comes back whole. After f, the next call
            // returns null.
            using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("ab||cd|e||f"))))
            {
                Assert.Equal("ab", reader.ReadLine("||"));
                Assert.Equal("cd|e", reader.ReadLine("||"));
                Assert.Equal("f", reader.ReadLine("||"));
                Assert.Null(reader.ReadLine("||"));
            }
        }
    }
}

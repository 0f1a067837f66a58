/*
 * Parses comma-separated text from a file, a stream or an in-memory string into rows of string
 * fields. ReadRow takes one line from the underlying StreamReader, splits it on commas, rejoins
 * the pieces of a quoted field and strips its quotes. ReadToEnd repeats ReadRow until it returns
 * null. The extension method reads up to any delimiter string instead of a line break. Close and
 * Dispose close the StreamReader, and with it any stream passed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace CsvReadWrite
{
    public static class StreamReaderExtention
    {
        /// <summary>
        /// 指定文字で改行
        /// </summary>
        /// <param name="sr">StreamReader</param>
        /// <param name="delimiter">区切り文字</param>
        public static string ReadLine(this StreamReader sr, string delimiter)
        {
            // delimiterSearch holds the longest tail of the text read so far that is also a start
            // of the delimiter. With delimiter CR LF and input a CR LF: 'a' starts nothing and is
            // dropped, CR is kept, and LF completes the delimiter so the loop stops. Removing
            // those two characters from the builder then returns "a".
            StringBuilder builder = new StringBuilder();
            char[] cTemp = new char[1];
            StringBuilder delimiterSearch = new StringBuilder();
            bool isBreak = false;
            do
            {
                if (sr.Read(cTemp, 0, 1) == 0) break;
                builder.Append(cTemp);
                delimiterSearch.Append(cTemp);

                // With an empty delimiter every character read fails this test, so isBreak is
                // never set and the rest of the stream comes back as one string.
                if (!delimiter.StartsWith(delimiterSearch.ToString()))
                {
                    // Keep the longest end of what was read that still starts the delimiter
                    while (!delimiter.StartsWith(delimiterSearch.ToString()))
                        delimiterSearch.Remove(0, 1);
                }
                else
                {
                    if (delimiter == delimiterSearch.ToString())
                        isBreak = true;
                }
            } while (!sr.EndOfStream && !isBreak);
            // Null comes back only when nothing was read, so the end of the stream gives null
            // while a line that is just the delimiter gives an empty string.
            if (builder.Length == 0)
            {
                return null;
            }
            else
            {
                if (isBreak)
                {
                    builder = builder.Remove(builder.Length - delimiter.Length, delimiter.Length);
                }
                return builder.ToString();
            }
        }
    }

    public class CsvReader : IDisposable
    {
        public CsvReader(string path) : this(path, Encoding.Default) { }

        bool isQuotedField = false;

        StreamReader stream = null;

        #region 初期化

        /// <summary>
        ///  指定されたパスのCSV ファイルにアタッチして CsvReader オブジェクトを初期化
        /// </summary>
        /// <param name="path">読み込むファイル名</param>
        /// <param name="encoding">エンコード名</param>
        public CsvReader(string path, Encoding encoding)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            stream = new StreamReader(fs, encoding);
        }
        /// <summary>
        /// Streamから取得
        /// </summary>
        /// <param name="stream"></param>
        public CsvReader(Stream stream)
        {
            this.stream = new StreamReader(stream);
        }
        /// <summary>
        /// StringBuilderから取得
        /// </summary>
        /// <param name="data"></param>
        public CsvReader(StringBuilder data)
        {
            // The text is encoded and decoded with the same UTF-16 encoding, so the reader sees it
            // unchanged.
            byte[] byteData = Encoding.Unicode.GetBytes(data.ToString());
            MemoryStream ms = new MemoryStream(byteData);
            stream = new StreamReader(ms, Encoding.Unicode);
        }
        #endregion

        public void Close()
        {
            if (stream == null) return;
            stream.Close();
        }

        /// <summary>
        /// 現在のインスタンスで使用しているすべてのリソースを解放
        /// </summary>
        public void Dispose()
        {
            if (stream == null) return;
            stream.Close();
            stream.Dispose();
            stream = null;
        }

        /// <summary>
        /// CSVファイルから行データを1行だけ読み込む
        /// </summary>
        public List<string> ReadRow()
        {
            string[] fieldString;
            string row, field;
            List<string> rowList;

            if ((row = stream.ReadLine()) != null)
            {
                rowList = new List<string>();
                fieldString = row.Split(",".ToCharArray());

                for (int i = 0; i < fieldString.Length; i++)
                {
                    field = fieldString[i];
                    // A comma inside a quoted field split it: join the pieces until its quotes pair up
                    while (field.StartsWith("\"") && field.Split('"').Length % 2 == 0 && i + 1 < fieldString.Length)
                    {
                        // For "a,b",c the pieces are "a, b" and c. "a has one quote, so Split
                        // gives 2 parts, an even count, and b" is appended to make "a,b". That has
                        // 3 parts, which ends the loop.
                        field += "," + fieldString[++i];
                    }
                    // A field that is not fully quoted keeps this value, losing any double quotes
                    // and apostrophes at either end, so 'x' becomes x.
                    string tmp = field.Trim("\"'".ToCharArray());
                    // A quoted field loses only its outer quotes, and each doubled quote in it becomes one
                    isQuotedField = field.Length > 1 && field.StartsWith("\"") && field.EndsWith("\"");
                    if (isQuotedField) tmp = field.Substring(1, field.Length - 2).Replace("\"\"", "\"");
                    rowList.Add(tmp);
                }

                return rowList;
            }
            return null;
        }

        /// <summary>
        /// CSVファイルからデータをすべて読み込む
        /// </summary>
        public List<List<string>> ReadToEnd()
        {
            List<List<string>> data = new List<List<string>>();
            List<string> rowData;

            while ((rowData = ReadRow()) != null)
            {
                data.Add(rowData);
            }  
            return data;
        }
    }
}

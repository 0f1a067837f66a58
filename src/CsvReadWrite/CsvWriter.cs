/*
 * Writes rows of values as comma-separated lines to a file it creates or truncates. It takes
 * ToString of each value and quotes any value that contains a comma, a double quote or the current
 * NewLine. Write calls WriteRow for each row in order, and the text stays buffered in the
 * StreamWriter until Flush, Close or Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CsvReadWrite
{
    public class CsvWriter : IDisposable
    {
        /// <summary>
        /// SJIS でCsvWriter オブジェクトを構築
        /// </summary>
        /// <param name="path">書き込むファイルのパス</param>
        public CsvWriter(string path)
            : this(path, Encoding.Default)
        { }

        private StreamWriter stream = null;

        /// <summary>
        ///  指定された CSV ファイルにアタッチして CsvWriter オブジェクトを初期化
        /// </summary>
        /// <param name="path">書き込むファイルのパス</param>
        /// <param name="encoding">エンコーディング</param>
        public CsvWriter(string path, Encoding encoding)
        {
            // FileMode.Create empties an existing file, so its earlier content is lost as soon as
            // the writer is built.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            stream = new StreamWriter(fs, encoding);
        }

        /// <summary>
        /// ファイルのエンコーディングを取得
        /// </summary>
        public Encoding Encoding
        {
            get { return stream.Encoding; }
        }

        /// <summary>
        /// 改行コードを取得/設定
        /// </summary>
        public string NewLine
        {
            get { return stream.NewLine; }
            set { stream.NewLine = value; }
        }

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

        public void Flush()
        {
            stream.Flush();
        }

        /// <summary>
        /// データをファイルに書き込む
        /// </summary>
        /// <typeparam name="T">リストの要素の型</typeparam>
        /// <param name="data">書き込むデータのリスト</param>
        
        public void Write<T>(List<List<T>> data)
        {
            foreach (List<T> row in data)
                WriteRow<T>(row);
        }
        /// <summary>
        /// データをファイルに1行だけ書き込む
        /// </summary>
        /// <typeparam name="T">リストの要素の型</typeparam>
        /// <param name="row">行データ</param>
        public void WriteRow<T>(List<T> row)
        {
            StringBuilder builder = new StringBuilder();
            foreach (T cell in row)
            {
                // A null element throws NullReferenceException here.
                string field = cell.ToString();

                // The test uses the NewLine property. So with CR LF as NewLine, a field holding a
                // bare LF is written unquoted.
                if (field.Contains(NewLine) || field.Contains(",") || field.Contains("\""))
                {
                    // Inner quotes are doubled before the field is wrapped, so a"b is written as
                    // "a""b".
                    field = field.Replace("\"", "\"\"");
                    builder.Append("\"");
                    builder.Append(field);
                    builder.Append("\"");
                }
                else
                {
                    builder.Append(field);
                }
                builder.Append(",");
            }
            // Drops the comma after the last field; an empty row leaves the builder empty and
            // writes a blank line.
            if (builder.Length > 0) builder.Remove(builder.Length - 1, 1);
            stream.WriteLine(builder.ToString());
        }
    }
}

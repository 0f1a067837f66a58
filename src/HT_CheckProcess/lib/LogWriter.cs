/*
 * Appends timestamped lines to log.txt in the directory of the program's first module, through one
 * lazily created shared instance. Each Log method swallows its own exceptions, so a failed write
 * is silently lost instead of reaching the caller. The two file overloads open the file, format
 * their text and hand it to the TextWriter overload, which does the actual write.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace HT_CheckProcess.lib
{
    public class LogWriter
    {
        private static LogWriter logWriter = null;

        /// <summary>
        /// This flag is checked only in the TextWriter overload. While it is true, the file
        /// overloads still open log.txt, creating it if absent, but they write nothing.
        /// </summary>
        public static bool Disable = false;

        public static LogWriter getInstance()
        {
            if (logWriter == null) logWriter = new LogWriter();
            return logWriter;
        }

        private string m_exePath = string.Empty;
        private LogWriter()
        {
            m_exePath = Path.GetDirectoryName(GetType().Assembly.GetModules()[0].FullyQualifiedName);
        }
        public void Log(string logMessage)
        {
            try
            {
                using (StreamWriter w = File.AppendText(m_exePath + "\\log.txt"))
                {
                    Log(logMessage, w);
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        public void Log(string[] arry)
        {
            try
            {
                using (StreamWriter w = File.AppendText(m_exePath + "\\log.txt"))
                {
                    var str = "[";
                    var first = true;
                    foreach (var s in arry)
                    {
                        // Each element is quoted and followed by a newline, with a comma before
                        // every element but the first: {"a","b"} becomes ["a" newline ,"b" newline
                        // ], all logged as one entry.
                        str += string.Format("{0}\"{1}\"\n", first ? "" : ",", s);
                        first = false;
                    }
                    str += "]";
                    Log(str, w);
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception)
            {

            }
        }
        public void Log(string logMessage, TextWriter txtWriter)
        {
            if (Disable) { return; }
            try
            {
                // Each line is the local time as yyyy-MM-dd HH:mm:ss, then "| ", then the message.
                txtWriter.WriteLine("{0}| {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), logMessage);
            }
            catch (Exception)
            {
            }
        }
    }
}

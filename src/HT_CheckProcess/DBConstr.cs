/*
 * Builds a SQL Server connection string from the first row of the settings CSV, reading cells 1 to
 * 5 as server address, port, catalog, user and password, and falls back to a fixed string when
 * those cells cannot be read.
 */
using System;
using System.Collections.Generic;

using CsvReadWrite;

namespace HT_CheckProcess
{
    public class DBConstr
    {
        public static string settingDB()
        {
            string settingFile = @"\FlashDisk\BT_FILES\drv1\QUAVEZO\Settings.csv";
            List<List<string>> settingList = new List<List<string>>();
            List<string> _lineStr = null;

            using (CsvReader _csvReader = new CsvReader(settingFile))
            {
                while ((_lineStr = _csvReader.ReadRow()) != null)
                {
                    settingList.Add(_lineStr);
                }
                try
                {
                    string ipAdd = settingList[0][1].Replace("\r", "");
                    string port = settingList[0][2].Replace("\r", "");
                    string source = settingList[0][3].Replace("\r", "");
                    string User = settingList[0][4].Replace("\r", "");
                    string Password = settingList[0][5].Replace("\r", "");
                    string constr = "Data Source=" + ipAdd + "," + port +
                        ";Initial Catalog=" + source + ";User Id="
                        + User + ";Password="
                        + Password + ";";
                    return constr;
                }
                catch (Exception)
                {
                    // Reached when the file has no rows or its first row has fewer than six cells,
                    // because the indexing above then throws.
                    return "Data Source=dbserver.example\\SQLEXPRESS2019,1433;" +
                        "Initial Catalog=TCSDB;User Id=sa;Password=<password>;";

                }
            }
        }
    }
}

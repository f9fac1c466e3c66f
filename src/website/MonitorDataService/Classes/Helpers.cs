/*
 * Wraps one SQLite connection to the database whose path is stored in setup, and offers small
 * query helpers over it. The query methods open the connection for each call and close it
 * afterwards, so one instance serves many calls in a row. The path is cached in the session under
 * DATABASE_PATH, so a current HTTP context with session state is needed. Other helpers read the
 * applications and applicationinfo tables, work out which device and column hold the whole-panel
 * total, and retype a date column.
 */
using System;
using System.Data.SQLite;
using System.Data;
using System.Web;




namespace Website.MonitorDataService.Classes
{
    public class Helpers
    {

        /// <summary>
        /// Built in the constructor but not opened there; each query method opens and closes it
        /// around its own work.
        /// </summary>
        private readonly SQLiteConnection connection;

        public Helpers()
        {
           string path = this.GetDatabasePath();

           // Cache Size sets SQLite's page cache for this connection.
           connection = new SQLiteConnection(@"Data Source=" + path + ";Version=3; Cache Size=3000;");
 
        }

        public string GetDatabasePath()
        {
            // The session value wins; only when it is missing is the setup read and the path
            // cached for the rest of the session.
            string path = (string)HttpContext.Current.Session["DATABASE_PATH"];

            if (path == null)
            {

                SetupProperties prop = new SetupProperties();
                SetupProperties setup = prop.Get();

                path = setup.DatabasePath;
                HttpContext.Current.Session["DATABASE_PATH"] = path;
            }

            return path;
        }

        public void CloseConnection()
        {
            connection.Close();
        }
        /// <summary>
        /// Returns the applicationinfo row of the device that holds the house total, and through
        /// channel the kWh column to read, which defaults to ch1kwh.
        /// </summary>
        public DataRow GetPrimaryDeviceInfo(string applicationID, out string channel)
        {
            // techinically, the primary devie in the database should be a pair of ch1 and ch2. However, in the desktop
            // application - the usercan select any channel as the total panel to
            // so we need to get that,

           
            
            string sql = "SELECT * FROM applications WHERE applicationid = 'HOME'";
            // Reads the HOME row whatever applicationID is passed; applicationID filters only the
            // fallback query.
            DataTable dt = this.GetDataTable(sql, "PrimaryDevice");

            // need to make sure the database column called totalpanelcolumn 
            // is there.  this was added following rollout, so may not be in 

            DataTable primaryDevice = new DataTable();
            channel = "ch1kwh";

            // Without a totalpanelchannel column, the device flagged isprimarydevice = 'TRUE' is
            // used and channel stays ch1kwh.
            bool success = dt.Columns.Contains("totalpanelchannel");
            if (!success)
            {
                sql = "SELECT * FROM applicationinfo WHERE applicationid = @applicationid AND isprimarydevice = 'TRUE'";
                primaryDevice = this.GetDataTable(sql, "PrimaryDevice", new SQLiteParameter("@applicationid", applicationID));
            }
            else
            {


                foreach (DataRow dr in dt.Rows)
                {
                    string totalPanelChannel = dr["totalpanelchannel"].ToString();

                    // A value shorter than two characters has no room for a device address, so the
                    // first applicationinfo row is returned; if that table is empty the loop moves
                    // on.
                    if (totalPanelChannel.Length < 2)  // e.g. CH1 or CH2
                    {
                        sql = "SELECT * FROM applicationinfo LIMIT 1";
                        primaryDevice = this.GetDataTable(sql, "PrimaryDevice");
                        if (primaryDevice.Rows.Count == 1)
                        {
                            return primaryDevice.Rows[0];
                        }
                        continue;
                    }

                    // The last character is the channel digit and everything before it is the
                    // device address; e.g. "122" gives device "12" and channel "2", which becomes
                    // ch2kwh.
                    string deviceAddress = totalPanelChannel.Substring(0, totalPanelChannel.Length - 1); // get the device address
                    channel = totalPanelChannel.Substring(totalPanelChannel.Length - 1, 1);  // get the channel

                    // Digits 1 to 7 map to ch1kwh, ch2kwh and aux1kwh to aux5kwh; any other
                    // character stays in channel as it is.
                    switch (channel)
                    {
                        case "1":
                            channel = "ch1kwh";
                            break;
                        case "2":
                            channel = "ch2kwh";
                            break;
                        case "3":
                            channel = "aux1kwh";
                            break;
                        case "4":
                            channel = "aux2kwh";
                            break;
                        case "5":
                            channel = "aux3kwh";
                            break;
                        case "6":
                            channel = "aux4kwh";
                            break;
                        case "7":
                            channel = "aux5kwh";
                            break;
                    }
                     // Each row of dt reruns this lookup, so when there are several rows the last
                     // one processed decides the result.
                     sql = "SELECT * FROM applicationinfo WHERE deviceaddress = @deviceaddress";
                     primaryDevice = this.GetDataTable(sql, "PrimaryDevice", new SQLiteParameter("@deviceaddress", deviceAddress));

                }


            }
        
            // Returns null when no device matches, so callers that index the row need a matching
            // device.
            if (primaryDevice.Rows.Count == 0)
                {
                    return null;
                }


            return primaryDevice.Rows[0];

          
        }


        public DataTable GetDataTable(string sql)
        {
            return this.GetDataTable(sql, "");
        }

        /// <summary>
        /// The finally block closes the connection again even when the fill throws.
        /// </summary>
        public DataTable GetDataTable(string sql, string returnTableName)
        {
            
            connection.Open();
            SQLiteDataAdapter ad = new SQLiteDataAdapter(sql, connection);
            DataTable dt = new DataTable(returnTableName);
            try
            {
                ad.Fill(dt);
            }
            finally
            {
                connection.Close();
            }

            return dt;
        }

        /// <summary>
        /// Values are bound through SQLiteParameter instead of being written into the SQL text; the
        /// adapter and command are disposed after the fill.
        /// </summary>
        private DataTable GetDataTable(string sql, string returnTableName, params SQLiteParameter[] parameters)
        {
            connection.Open();
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            command.Parameters.AddRange(parameters);
            SQLiteDataAdapter ad = new SQLiteDataAdapter(command);
            DataTable dt = new DataTable(returnTableName);
            try
            {
                ad.Fill(dt);
            }
            finally
            {
                connection.Close();
                ad.Dispose();
                command.Dispose();
            }

            return dt;
        }

        public DataSet GetDataSet(string sql)
        {
            return this.GetDataSet(sql, "Results");
        }
        /// <summary>
        /// A DataSet fill creates one table per result set, so several statements in sql yield
        /// several tables.
        /// </summary>
        public DataSet GetDataSet(string sql, string returnDataSetName)
        {
            connection.Open();

            SQLiteDataAdapter ad;
            ad = new SQLiteDataAdapter(new SQLiteCommand(sql, connection));
            DataSet ds = new DataSet(returnDataSetName);
            try
            {
                ad.Fill(ds);
            }
            finally
            {
                connection.Close();
            }

            return ds;


        }
        /// <summary>
        /// Runs sql with ExecuteNonQuery, so any statement that returns no rows can be sent, not
        /// only inserts.
        /// </summary>
        public void InsertData(string sql)
        {
            connection.Open();

            SQLiteCommand mycommand;
            mycommand = new SQLiteCommand(sql, connection);
            mycommand.ExecuteNonQuery();
            connection.Close();
        }

        public DataRow GetApplicationSettings(string applicationID)
        {
            string sql = "SELECT * FROM applications WHERE applicationid = @applicationid";
            DataTable dt = this.GetDataTable(sql, "", new SQLiteParameter("@applicationid", applicationID));

            DataRow dr;
            // Anything other than exactly one row, whether none or duplicates, yields null.
            if (dt.Rows.Count == 1)
            {
                dr = dt.Rows[0];
            }
            else
            {
                dr = null;
            }

            return dr;

        }
        public DataRow GetApplicationInfo(string applicationID, int deviceaddress)
        {
            // The application id matches regardless of case, while the device address must match
            // exactly.
            string sql = "SELECT * FROM applicationinfo WHERE UPPER(applicationid) = UPPER(@applicationid) AND deviceaddress = " + deviceaddress;
            DataTable dt = this.GetDataTable(sql, "", new SQLiteParameter("@applicationid", applicationID));

            DataRow dr;
            if (dt.Rows.Count == 1)
            {
                dr = dt.Rows[0];
            }
            else
            {
                dr = null;
            }

            return dr;
        }
        public DataTable GetApplicationInfos(string applicationID)
        {


            // Skips rows whose deviceaddress is '0'; DISTINCT removes only rows that are identical
            // in every column.
            string sql = "SELECT distinct  * FROM applicationinfo WHERE applicationid = @applicationid AND deviceaddress !='0';";
            return this.GetDataTable(sql, "", new SQLiteParameter("@applicationid", applicationID));
        }




       
        /// <summary>
        /// Maps the stored totalpanelchannel text to the enum. The match is case-sensitive, and any
        /// value other than CH1, CH2 or CH1CH2 falls back to CH1.
        /// </summary>
        public TotalPanelType GetTotalPanelType(string applicationID)
        {
            TotalPanelType totalPanelType = TotalPanelType.CH1;
            
            DataRow appSettings = GetApplicationSettings(applicationID);

            string totalPanelChannel = appSettings["totalpanelchannel"].ToString() ;
            
            switch (totalPanelChannel)
            {
                case "CH1":
                    totalPanelType = TotalPanelType.CH1;
                    break;
                case "CH2":
                    totalPanelType = TotalPanelType.CH2;
                    break;
                case "CH1CH2":
                    totalPanelType = TotalPanelType.CH1CH2;
                    break;
                
            }
            return totalPanelType;
        } 

        /// <summary>
        /// Pads single digits to two characters, e.g. 7 gives "07" while 12 stays "12".
        /// </summary>
        public string NumberToString(int num)
        {
            string text;
            text = "" + num.ToString();
            if (num < 10)
            {
                text = "0" + num;
            }
            return text;
        }
        /// <summary>
        /// Returns a copy in which the named column is typed DateTime and other columns keep their
        /// types; ImportRow converts each value into the new types, so every value in that column
        /// must be convertible to a DateTime.
        /// </summary>
        public DataTable ConvertColumnToDateTime(DataTable dt, string columnName)
        {
            var dtNew = new DataTable(dt.TableName);
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.ColumnName == columnName)
                {
                    DataColumn dcNew = new DataColumn(columnName);
                    dcNew.DataType = System.Type.GetType("System.DateTime");
                    dtNew.Columns.Add(dcNew);
                }
                else
                {
                    DataColumn dcNew = new DataColumn();
                    dcNew.ColumnName = dc.ColumnName;
                    dcNew.DataType = dc.DataType;
                    dtNew.Columns.Add(dcNew);
                }
            }

            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    dtNew.ImportRow(dr);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return dtNew;
        }
       
    }
}

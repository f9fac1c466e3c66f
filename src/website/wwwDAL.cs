/*
 * Low-level helpers that wDAL calls. createDB builds the connection string from configuration and
 * opens a new connection. The other methods wrap a command to run it as a non-query, a scalar, a
 * reader or a fill. Methods that are given the connection close it in a finally block, while
 * ReturnReader ties the closing to the reader.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace WebSite
{
    public class wwwDAL
    {
        public wwwDAL()
        {
                  }
        /// <summary>
        /// Connection string, rebuilt by readConfig on every createDB call.
        /// </summary>
        private static string cons = "";
        //读取系统参数
        public static void readConfig()
        {
            string myPoolSize = "";
            string myStr = "";
            // Throws if constring is missing from appSettings, because ToString is called on the
            // value.
            cons = ConfigurationManager.AppSettings["constring"].ToString();
            myPoolSize = Convert.ToString(ConfigurationManager.AppSettings["PoolCount"]);
            myStr = cons.ToLower();
            // Appends PoolCount only when it is set and the string has no max pool size key in any
            // letter case. For example, PoolCount 50 adds ;Max Pool Size=50, but a string that
            // already contains Max Pool Size=20 is left unchanged.
            if (myStr.IndexOf("max pool size")==-1 && myPoolSize.Length > 0)
            {
                cons += ";Max Pool Size=" + Convert.ToString(ConfigurationManager.AppSettings["PoolCount"]);
            }
        }

        public static SqlConnection createDB()
        {
            SqlConnection mycon = null;
            readConfig();
            mycon = new SqlConnection(cons);
            mycon.Open();
            return mycon;//传回联结
        }
        public static SqlCommand CreateSelCmd(string cmdTxt,SqlConnection con)//创建Command对象，执行Select命令
        {
            SqlCommand selCmd = new SqlCommand(cmdTxt,con);
            return selCmd;
        }

        /// <summary>
        /// Closing the connection afterwards puts it back into the closed state that wDAL reuses.
        /// </summary>
        public static void ExeCmd(string cmdTxt,SqlConnection con)//创建Command对象，执行insert，update，delete等命令
        {
            SqlCommand sqlCmd = new SqlCommand(cmdTxt, con);
            try
            {
                sqlCmd.ExecuteNonQuery();//执行
            }
            finally
            {
                con.Close();//关闭连结
            }
        }
        /// <summary>
        /// select picks the conversion width: 1 is byte, 2 is Int16, 3 is Int32 and 4 is Int64. Any
        /// other value returns 0 without running the command.
        /// </summary>
        public static long ReturnInt(SqlCommand Tcmd,int select)//执行Select命令，返回int对象
        {
            long res = 0;
            if (select == 1) res = Convert.ToByte(Tcmd.ExecuteScalar());
            if (select == 2) res = Convert.ToInt16(Tcmd.ExecuteScalar());            
            if (select == 3) res = Convert.ToInt32(Tcmd.ExecuteScalar());
            if (select == 4) res =  Convert.ToInt64(Tcmd.ExecuteScalar());
            return res;
        }

        public static string ReturnStr(SqlCommand Tcmd)//执行Select命令，返回string对象
        {
            return Convert.ToString(Tcmd.ExecuteScalar());
        }

        public static double ReturnDBL(SqlCommand Tcmd)//执行Select命令，返回double对象
        {
            return Convert.ToDouble(Tcmd.ExecuteScalar());
        }

        public static SqlDataReader ReturnReader(SqlCommand Tcmd)//执行Select命令，返回reader对象
        {
            return Tcmd.ExecuteReader(CommandBehavior.CloseConnection);//返回一个reader对象，并自动关闭数据库
        }

        /// <summary>
        /// Fills a DataSet named table and closes the connection whether or not the fill succeeds.
        /// </summary>
        public static DataSet ReturnDataSet(SqlCommand Tcmd,SqlConnection con)//执行select命令返回dataset对象
        {
            SqlDataAdapter mysda = new SqlDataAdapter(Tcmd);
            DataSet myds = new DataSet("table");
            try
            {
                mysda.Fill(myds);
            }
            finally
            {
                con.Close();
            }
            return myds;
        }

        /// <summary>
        /// This is the fill that wDAL.ReturnDT uses; the connection is closed whether or not the
        /// fill succeeds.
        /// </summary>
        public static DataTable ReturnDataTable(SqlCommand Tcmd, SqlConnection con)//执行select命令返回datatable对象
        {
            SqlDataAdapter mysda = new SqlDataAdapter(Tcmd);
            DataTable mydt = new DataTable();
            try
            {
                mysda.Fill(mydt);
            }
            finally
            {
                con.Close();
            }
            return mydt;
        }
    }
}

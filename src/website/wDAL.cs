/*
 * Static data-access layer over a shared list of SqlConnection objects. CreateCon, under a lock,
 * reopens the first closed connection in the list, or else adds a newly opened one from
 * wwwDAL.createDB. Callers close the connection when they finish so that it can be handed out
 * again. The query helpers build SELECT text by formatting the field, table and where strings,
 * with an optional TOP count, and pass the command to wwwDAL to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

namespace WebSite
{
    public class wDAL
    {
        /// <summary>
        /// Every connection created so far. Each one is reused whenever it is found closed.
        /// </summary>
        private static  List<SqlConnection> ListCon = null;//定义联结数据列表
        /// <summary>
        /// Set once the list exists, so the list is created only on the first call that finds no
        /// reusable connection.
        /// </summary>
        private static bool haveList = false;
        private static object LockCon = new object();//并发请求同步访问连接列表

        public static SqlConnection CreateCon()//封装连结
        {
            lock (LockCon)
            {
                // Open connections are skipped because a caller still holds them, for example
                // through a reader that has not been closed.
                if (ListCon != null && ListCon.Count > 0)
                {
                    //如果Stutus没有为空值，则判断列表哪里有开闲的连接
                    foreach (SqlConnection myCon in ListCon)
                    {
                        if (myCon.State == System.Data.ConnectionState.Closed)//如果列表中有连接
                        {
                            myCon.Open();
                            return myCon;
                        }
                    }
                }
                if (!haveList)
                {
                    ListCon = new List<SqlConnection>();
                    haveList = true;
                }
                // createDB returns an already opened connection, so both paths hand back an open
                // connection.
                ListCon.Add(wwwDAL.createDB());
                return ListCon[ListCon.Count - 1];
            }
        }

        /// <summary>
        /// CreateCon must have run at least once, because ListCon is null before that.
        /// </summary>
        public static void CloseAllCon()//关闭所有连接
        {
            foreach (SqlConnection myCon in ListCon)
            {
                myCon.Close();
            }
        }

        public static long ReturnInt(string myField, string myTable, string where)//采用查询从数据库返回一个整数字段
        {
            long myi = 0;
            string mystr = "";
            SqlConnection mycon = CreateCon();
            // An empty or whitespace where omits the clause. For example, ReturnInt("count(*)",
            // "news", "") runs select count(*) from news.
            if (where.Trim() == "")
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select {0} from {1} where {2}", myField, myTable, where);
            SqlCommand myCmd = wwwDAL.CreateSelCmd(mystr, mycon);//用作查询的链接开着
            // Type code 3 converts the scalar with Convert.ToInt32 before it is widened to long.
            myi = wwwDAL.ReturnInt(myCmd, 3);
            mycon.Close();
            return myi;
        }

        /// <summary>
        /// Same pattern as ReturnInt, but returns the first column of the first row as text. No row
        /// gives an empty string.
        /// </summary>
        public static string ReturnStr(string myField, string myTable, string where)//采用查询从数据库返回一个字符串字段
        {
            string myi = "";
            string mystr = "";
            SqlConnection mycon = CreateCon();
            if (where.Trim() == "")
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select {0} from {1} where {2}", myField, myTable, where);
            SqlCommand myCmd = wwwDAL.CreateSelCmd(mystr, mycon);//用作查询的链接开着
            myi = wwwDAL.ReturnStr(myCmd);
            mycon.Close();
            return myi;
        }

        /// <summary>
        /// Same pattern with a double result. No row gives 0.
        /// </summary>
        public static double ReturnDBL(string myField, string myTable, string where)//采用查询从数据库返回一个浮点字段
        {
            double myi = 0;
            string mystr = "";
            SqlConnection mycon = CreateCon();
            if (where.Trim() == "")
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select {0} from {1} where {2}", myField, myTable, where);
            SqlCommand myCmd = wwwDAL.CreateSelCmd(mystr, mycon);//用作查询的链接开着
            myi = wwwDAL.ReturnDBL(myCmd);
            mycon.Close();
            return myi;
        }

        /// <summary>
        /// Unlike the scalar helpers, this puts TOP before the fields and appends WHERE after the
        /// table. For example, ID,title with News, RecCnt 2 and where ID=1 gives select Top 2
        /// ID,title from News where ID=1. The connection stays open until the caller closes the
        /// reader.
        /// </summary>
        public static SqlDataReader ReturnReader(string myField, string myTable, string where,int RecCnt)
        {
            string mystr;
            SqlConnection mycon = CreateCon();
            if (RecCnt==0)
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select Top {0} {1} from {2}", RecCnt,myField, myTable);
            if (where.Trim() != "")
                mystr += string.Format(" where {0}", where);
            SqlCommand myCmd = new SqlCommand(mystr, mycon);
            return wwwDAL.ReturnReader(myCmd);
        }

        public static SqlDataReader ReturnReader(string myField, string myTable, string where, int RecCnt, params SqlParameter[] parms)//带参数查询
        {
            string mystr;
            SqlConnection mycon = CreateCon();
            if (RecCnt == 0)
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select Top {0} {1} from {2}", RecCnt, myField, myTable);
            if (where.Trim() != "")
                mystr += string.Format(" where {0}", where);
            SqlCommand myCmd = new SqlCommand(mystr, mycon);
            myCmd.Parameters.AddRange(parms);
            return wwwDAL.ReturnReader(myCmd);
        }

        /// <summary>
        /// Builds the same SELECT as ReturnReader but fills a DataTable, and wwwDAL closes the
        /// connection once the fill ends.
        /// </summary>
        public static DataTable ReturnDT(string myField, string myTable, string where, int RecCnt)
        {
            string mystr;
            SqlConnection mycon = CreateCon();
            if (RecCnt == 0)
                mystr = string.Format("select {0} from {1}", myField, myTable);
            else
                mystr = string.Format("select Top {0} {1} from {2}", RecCnt, myField, myTable);
            if (where.Trim() != "")
                mystr += string.Format(" where {0}", where);
            SqlCommand myCmd = new SqlCommand(mystr, mycon);
            return wwwDAL.ReturnDataTable(myCmd,mycon);
        }

        /// <summary>
        /// Runs the SQL text without parameters; ExeCmd closes the connection even if the statement
        /// throws.
        /// </summary>
        public static void RunSQL(string SQL)
        {
            SqlConnection mycon = CreateCon();
            wwwDAL.ExeCmd(SQL, mycon);
        }

        public static void RunSQL(string SQL, params SqlParameter[] parms)//带参数执行
        {
            SqlConnection mycon = CreateCon();
            SqlCommand myCmd = new SqlCommand(SQL, mycon);
            myCmd.Parameters.AddRange(parms);
            // The finally block closes the connection even when the statement fails, which makes
            // it reusable by CreateCon.
            try
            {
                myCmd.ExecuteNonQuery();
            }
            finally
            {
                mycon.Close();
            }
        }
    }
}

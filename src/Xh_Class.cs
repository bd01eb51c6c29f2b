/*
 * Shared helpers for the site. conn builds a Jet OLE DB connection to the database file named by
 * the DbPath app setting, resolved under the application root. XH_Sys reads one column of the
 * first xh_config row through such a connection, and two string helpers check digit-only input and
 * strip tags. Each call to conn returns a new, unopened connection that the caller opens and
 * closes.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Configuration;
using System.Text.RegularExpressions;

namespace sellerex
{
    /// <summary>
    /// 公共类：数据库连接、系统设置（xh_config）与表单输入的检查。
    /// </summary>
    public class Xh_Class
    {
        //数据库连接，文件路径取自 Web.config 的 DbPath（相对于网站根目录）
        public OleDbConnection conn()
        {
            // AppDomainAppPath ends with a separator, so DbPath is given relative to the site root
            // and simply appended.
            string vPath = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["DbPath"];
            return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + vPath);
        }

        //读取系统设置 xh_config 中字段 field 的值，没有记录时为空字符串
        public string XH_Sys(string field)
        {
            string re = "";
            OleDbConnection MyConn = conn();
            OleDbCommand MyCommand = new OleDbCommand("select * from xh_config", MyConn);
            MyConn.Open();
            OleDbDataReader MyData = MyCommand.ExecuteReader();
            // Only the first row is read; with no rows, re stays empty.
            if (MyData.Read()) re = MyData[field].ToString();
            MyData.Close();
            MyCommand.Dispose();
            MyConn.Close();
            return re;
        }

        //只由数字组成时为真
        public static bool IsNumeric(string str)
        {
            // Null and empty both give false, since + needs at least one digit; a sign or a
            // decimal point also fails, e.g. "12" is true and "-1" is false.
            return str != null && Regex.IsMatch(str, "^[0-9]+$");
        }

        //去掉HTML标记
        public string XH_ClearHTML(string str)
        {
            // Each run from < to the next > is removed, text between the brackets included; null
            // gives an empty string.
            return str == null ? "" : Regex.Replace(str, "<[^>]*>", "");
        }
    }
}

/*
 * Lists vote subjects in pages with an optional keyword filter, shows whether each has expired,
 * and deletes subjects or clears their results. Page_Load checks the admin session, then handles
 * act=del (remove one subject with its titles and questions) or act=delps (zero its counts and
 * drop its ip rows) and redirects. Otherwise it stores the select for the current filter in
 * Session["strSql"] for BindData and sets the pager's RecordCount. cmdDel_ServerClick removes
 * several subjects and their titles and questions the same way.
 */
using System;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;

namespace sellerex.Admin
{
    /// <summary>
    /// admin_subject 的摘要说明。
    /// </summary>
    public class admin_subject : System.Web.UI.Page
    {

        //引用公共类
        Xh_Class XH = new Xh_Class();

        //建立数据库连接对象
        private OleDbConnection MyConn = new Xh_Class().conn();

        //搜索关键字
        public string strK = "";

        //传递的页数
        public string page = "";

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.AspNetPager1.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.AspNetPager1_PageChanged);
            this.cmdDel.ServerClick += new System.EventHandler(this.cmdDel_ServerClick);
            this.cmdSearch.ServerClick += new System.EventHandler(this.cmdSearch_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void AspNetPager1_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // Page_Load has already bound the previous page on this postback; the new index is
            // applied and the rows are bound again.
            AspNetPager1.CurrentPageIndex = e.NewPageIndex;
            BindData();
        }

        //管理员操作
        private void cmdDel_ServerClick(object sender, System.EventArgs e)
        {
            if (Request.Form["XHID"] == "" || Request.Form["XHID"] == null)
            {
                Response.Write("<script>alert('未选择任何投票主题！');history.back(1)</script>");
                Response.End();
            }

            //ID列表转换为数字
            string[] arrID = Request.Form["XHID"].Split(',');
            // Each id is parsed and rewritten as an int, so the in(...) list holds only numbers; a
            // non-numeric entry throws before any row is deleted.
            for (int i = 0; i < arrID.Length; i++) arrID[i] = int.Parse(arrID[i].Trim()).ToString();
            string strID = string.Join(",", arrID);

            //批量删除
            OleDbCommand MyCommand = new OleDbCommand("delete from xh_subject where id in(" + strID + ")", MyConn);
            MyCommand.Connection.Open();
            MyCommand.ExecuteNonQuery();

            // The titles and questions of the deleted subjects are removed by their sid as well.
            // Reusing one command keeps all three statements on the connection opened above.
            MyCommand.CommandText = "delete from xh_title where sid in(" + strID + ")";
            MyCommand.ExecuteNonQuery();

            MyCommand.CommandText = "delete from xh_question where sid in(" + strID + ")";
            MyCommand.ExecuteNonQuery();

            MyCommand.Dispose();
            MyConn.Close();

            Response.Redirect("admin_subject.aspx?key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page));
        }

        //查询提交时后的重新定向
        private void cmdSearch_ServerClick(object sender, System.EventArgs e)
        {
            Response.Redirect("admin_subject.aspx?key=" + Server.UrlEncode(Request.Form["k"]));
        }

        //绑定数据
        private void BindData()
        {
            OleDbCommand sc = new OleDbCommand(Session["strSql"].ToString(), MyConn);
            OleDbDataAdapter adp = new OleDbDataAdapter(sc);
            DataSet ds = new DataSet();
            // Fill starts at PageSize × (CurrentPageIndex − 1): with PageSize 20 on page 2 it
            // skips 20 rows and loads up to the next 20.
            adp.Fill(ds, AspNetPager1.PageSize * (AspNetPager1.CurrentPageIndex - 1), AspNetPager1.PageSize, "tempSubject");
            RptList.DataSource = ds.Tables["tempSubject"];
            RptList.DataBind();
        }

        // 判断是否到期
        public string reInfo(string sdate)
        {
            // The qx value is parsed as a date and compared with the current time: a date still
            // ahead returns the first label, one now or past returns the red label; text that
            // doesn't parse makes Convert.ToDateTime throw.
            if (Convert.ToDateTime(sdate) > System.DateTime.Now) return "正常";
            else return "<font color='red'>到期</font>";
        }

        protected System.Web.UI.HtmlControls.HtmlInputButton cmdDel;
        protected System.Web.UI.HtmlControls.HtmlInputText k;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected System.Web.UI.HtmlControls.HtmlInputButton cmdSearch;
        protected System.Web.UI.WebControls.Repeater RptList;

        protected System.Web.UI.WebControls.Label lblTitle;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //判断用户是否已经登录
            if (Session["Admin"] == null || Session["Admin"].ToString() != XH.XH_Sys("UserName"))
            {
                Response.Write("<script>parent.location='login.aspx'</script>");
                Response.End();
            }

            //退出搜索时传回
            strK = Request.QueryString["key"];
            page = Request.QueryString["page"];

            //SQL语句中使用的关键字
            string sqlK = (strK == null) ? "" : strK.Replace("'", "''");

            //取参数
            string act = Request.QueryString["act"];
            string ID = Request.QueryString["id"];

            //当为功能操作时
            if (act == "del")
            {
                //判断是否选择相应的投票主题
                if (ID == "" || ID == null)
                {
                    Response.Write("<script>alert('ID号不能为空！');history.back(1)</script>");
                    Response.End();
                }

                // 删除投票标题及对应的问题
                OleDbCommand MyCommand = new OleDbCommand("delete from xh_subject where id=?", MyConn);
                // Only one parameter is added; OleDb binds ? by position, so the same id also
                // fills the sid=? marker in the two statements below once CommandText changes.
                MyCommand.Parameters.Add(new OleDbParameter("@id", ID));
                MyCommand.Connection.Open();
                MyCommand.ExecuteNonQuery();

                MyCommand.CommandText = "delete from xh_title where sid=?";
                MyCommand.ExecuteNonQuery();

                MyCommand.CommandText = "delete from xh_question where sid=?";
                MyCommand.ExecuteNonQuery();

                MyCommand.Dispose();
                MyConn.Close();

                Response.Redirect("admin_subject.aspx?key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page));
            }
            else if (act == "delps")
            {
                //判断是否选择相应的投票主题
                if (ID == "" || ID == null)
                {
                    Response.Write("<script>alert('ID号不能为空！');history.back(1)</script>");
                    Response.End();
                }

                // 删除投票信息（包括标题、问题、IP）
                OleDbCommand MyCommand = new OleDbCommand();
                MyCommand.Connection = MyConn;
                // The single @sid parameter is added before any text is set and serves the ? in
                // each of the three statements.
                MyCommand.Parameters.Add(new OleDbParameter("@sid", ID));
                MyCommand.Connection.Open();
                // delps keeps the subject, titles and questions, but sets xh_title.vcount and
                // xh_question.ps to 0 for this subject and deletes its xh_ip rows.
                MyCommand.CommandText = "update xh_title set vcount=0 where sid=?";
                MyCommand.ExecuteNonQuery();

                MyCommand.CommandText = "update xh_question set ps=0 where sid=?";
                MyCommand.ExecuteNonQuery();

                MyCommand.CommandText = "delete from xh_ip where sid=?";
                MyCommand.ExecuteNonQuery();

                MyConn.Close();
                // Redirect ends the request, so the listing below does not run after either
                // action.
                Response.Redirect("admin_subject.aspx?key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page));
            }    

            //取分页总数
            string SQLCount = "";

            if (strK == "" || strK == null)
            {
                SQLCount = "select count(*) from xh_subject";
                Session["strSql"] = "select * from xh_subject";
                lblTitle.Text = "所有投票主题";
            }
            else
            {
                // sqlK has each single quote doubled, so the keyword stays inside the like
                // literal; count and select share one filter, so the pager's total matches the
                // rows bound.
                SQLCount = "select count(*) from xh_subject where subject like '%" + sqlK + "%'";
                Session["strSql"] = "select * from xh_subject where subject like '%" + sqlK + "%'";
                lblTitle.Text = "所有投票主题->搜索结果（" + Server.HtmlEncode(strK) + "）";
            }

            //设置分页
            OleDbCommand cmd_count = new OleDbCommand(SQLCount, MyConn);
            MyConn.Open();
            // RecordCount tells the pager how many records, and so how many pages, there are.
            AspNetPager1.RecordCount = (int)cmd_count.ExecuteScalar();
            cmd_count.Dispose();
            MyConn.Close();

            //绑定数据
            BindData();
        }
        //End Page_Load
    }
    //End Class
}

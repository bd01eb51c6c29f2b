/*
 * Lists vote questions in pages, optionally filtered by title and keyword, and deletes them one at
 * a time or in batches. Page_Load checks the admin session and handles a single delete from the
 * query string. It then stores the select for the current filter in Session["strSql"] and sets the
 * pager's RecordCount from a matching count. BindData and the PageChanged handler read that select
 * to load one page. strK and page keep the search and position across redirects and in the links
 * built by reTitle.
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
    /// admin_question 的摘要说明。
    /// </summary>
    public class admin_question : System.Web.UI.Page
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
            this.AspNetPager1.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(AspNetPager1_PageChanged);
            this.cmdDel.ServerClick += new System.EventHandler(this.cmdDel_ServerClick);
            this.cmdSearch.ServerClick += new System.EventHandler(this.cmdSearch_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        //绑定数据
        private void BindData()
        {
            // Session["strSql"] must already be set; Page_Load sets it on every request before it
            // calls this method.
            OleDbCommand sc = new OleDbCommand(Session["strSql"].ToString(), MyConn);
            OleDbDataAdapter adp = new OleDbDataAdapter(sc);
            DataSet ds = new DataSet();
            // Fill skips to the first row of the current page and takes at most PageSize rows:
            // with PageSize 10 and CurrentPageIndex 3 it starts at record 20 and loads records 20
            // to 29.
            adp.Fill(ds, AspNetPager1.PageSize * (AspNetPager1.CurrentPageIndex - 1), AspNetPager1.PageSize, "tempQuestion");
            RptList.DataSource = ds.Tables["tempQuestion"];
            RptList.DataBind();
        }

        protected System.Web.UI.HtmlControls.HtmlInputButton cmdDel;
        protected System.Web.UI.HtmlControls.HtmlInputText k;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected System.Web.UI.WebControls.Repeater RptList;

        protected System.Web.UI.HtmlControls.HtmlInputButton cmdSearch;
        protected System.Web.UI.WebControls.Label lblTitle;

        // 取分类名称
        public string reSubject(string s_id)
        {
            OleDbDataReader MyData;
            OleDbCommand MyCommand = new OleDbCommand("select subject from xh_subject where id=" + s_id, MyConn);
            MyCommand.Connection.Open();
            MyData = MyCommand.ExecuteReader();
            // When no subject has this id the method returns an empty string; both branches close
            // the reader and the connection before returning, because the next lookup reuses
            // MyConn.
            if (MyData.Read())
            {
                string re;
                re = MyData["subject"].ToString();
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
                return re;
            }
            else
            {
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
                return "";
            }
        }


        // 取投票标题名称
        public string reTitle(string t_id)
        {
            OleDbDataReader MyData;
            OleDbCommand MyCommand = new OleDbCommand("select title from xh_title where id=" + t_id, MyConn);
            MyCommand.Connection.Open();
            MyData = MyCommand.ExecuteReader();
            if (MyData.Read())
            {
                string re;
                // The link reopens this page filtered by this title and carries the current strK
                // and page, URL-encoded, so the search and position are kept.
                re = "<a href='admin_question.aspx?tid=" + t_id + "&key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page) + "'>" + MyData["title"].ToString() + "</a>";
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
                return re;
            }
            else
            {
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
                return "";
            }
        }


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
            // strK and page are kept as fields so reTitle and the redirects after a delete can
            // pass them back.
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
                    // Response.End stops the request here, so the delete below never runs with an
                    // empty id.
                    Response.End();
                }


                // 删除问题
                OleDbCommand MyCommand1 = new OleDbCommand();
                MyCommand1.Connection = MyConn;
                MyCommand1.Connection.Open();
                MyCommand1.CommandText = "delete from xh_question where id=?";
                MyCommand1.Parameters.Add(new OleDbParameter("@id", ID));
                MyCommand1.ExecuteNonQuery();
                MyCommand1.Dispose();
                MyConn.Close();

                // Redirect ends this response, so the listing code below runs only for requests
                // that are not a delete.
                Response.Redirect("admin_question.aspx?key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page));
            }


            //取分页总数
            string SQLCount = "";

            //接传参数
            string tid = Request.QueryString["tid"];


            // Four cases: no title and no keyword lists everything, a keyword alone filters by
            // question text, and a title id with or without a keyword adds a tid filter.
            if (tid == "" || tid == null)
            {
                if (strK == "" || strK == null)
                {
                    SQLCount = "select count(*) from xh_question";
                    Session["strSql"] = "select * from xh_question";
                    lblTitle.Text = "所有投票问题";
                }
                else
                {
                    // sqlK is strK with each single quote doubled, so a quote in the keyword stays
                    // inside the like literal; count and select share one filter, so RecordCount
                    // matches the rows BindData pages through.
                    SQLCount = "select count(*) from xh_question where question like '%" + sqlK + "%'";
                    Session["strSql"] = "select * from xh_question where question like '%" + sqlK + "%'";
                    lblTitle.Text = "所有投票问题->搜索结果（" + Server.HtmlEncode(strK) + "）";
                }
            }
            else
            {
                //建立标题对象查询是否是存在的标题
                OleDbCommand MyCommand = new OleDbCommand("select * from xh_title where id=?", MyConn);
                MyCommand.Parameters.Add(new OleDbParameter("@id", tid));
                MyCommand.Connection.Open();
                OleDbDataReader MyData = MyCommand.ExecuteReader();
                if (MyData.Read())
                {
                    // tid is replaced with the id read back from xh_title, and that value is the
                    // one the tid filters below join into the SQL.
                    tid = MyData["id"].ToString();
                    if (strK == "" || strK == null)
                    {
                        SQLCount = "select count(*) from xh_question where tid=" + tid;
                        Session["strSql"] = "select * from xh_question where tid=" + tid;
                        lblTitle.Text = "标题（" + MyData["title"].ToString() + "）&nbsp;投票问题";
                    }
                    else
                    {
                        SQLCount = "select count(*) from xh_question where tid=" + tid + " and question like '%" + sqlK + "%'";
                        Session["strSql"] = "select * from xh_question where tid=" + tid + " and question like '%" + sqlK + "%'";
                        lblTitle.Text = "标题（" + MyData["title"].ToString() + "）&nbsp;投票问题->搜索结果（" + Server.HtmlEncode(strK) + "）";
                    }
                }
                else
                {
                    MyData.Close();
                    MyCommand.Dispose();
                    MyConn.Close();
                    // An unknown title id closes the reader and connection, then stops the page
                    // with a plain error message.
                    Response.Write("系统错误！");
                    Response.End();
                }
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
            }


            //设置分页
            OleDbCommand cmd_count = new OleDbCommand(SQLCount, MyConn);
            MyConn.Open();
            AspNetPager1.RecordCount = (int)cmd_count.ExecuteScalar();
            cmd_count.Dispose();
            MyConn.Close();

            //绑定数据
            BindData();
        }

        //删除信息
        private void cmdDel_ServerClick(object sender, System.EventArgs e)
        {
            //判断是否选择相应的投票主题
            if (Request.Form["XHID"] == "" || Request.Form["XHID"] == null)
            {
                // If no boxes are ticked, no XHID is posted, so the page alerts, steps back in
                // history and ends the request.
                Response.Write("<script>alert('未选择任何投票问题！');history.back(1)</script>");
                Response.End();
            }

            //ID列表转换为数字
            string[] arrID = Request.Form["XHID"].Split(',');
            // Each posted id is parsed as an int and written back, so " 3, 7" becomes "3,7" for
            // the in(...) list; a non-numeric entry makes int.Parse throw before any delete runs.
            for (int i = 0; i < arrID.Length; i++) arrID[i] = int.Parse(arrID[i].Trim()).ToString();
            string strID = string.Join(",", arrID);

            // 删除问题
            OleDbCommand MyCommand1 = new OleDbCommand();
            MyCommand1.Connection = MyConn;
            MyCommand1.Connection.Open();
            MyCommand1.CommandText = "delete from xh_question where id in(" + strID + ")";
            MyCommand1.ExecuteNonQuery();
            MyCommand1.Dispose();
            MyConn.Close();

            // strK and page were set by Page_Load, which runs before this click handler, so the
            // redirect keeps the current search and page.
            Response.Redirect("admin_question.aspx?key=" + Server.UrlEncode(strK) + "&page=" + Server.UrlEncode(page));

        }

        //当查询提交时
        private void cmdSearch_ServerClick(object sender, System.EventArgs e)
        {
            // Only the keyword goes into the query string, so a new search starts at the first
            // page.
            Response.Redirect("admin_question.aspx?key=" + Server.UrlEncode(Request.Form["k"]));
        }

        //页数改变
        private void AspNetPager1_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // Page_Load has already bound the old page on this postback; setting the new index and
            // binding again replaces it with the requested page.
            AspNetPager1.CurrentPageIndex = e.NewPageIndex;
            BindData();
        }
    }
}

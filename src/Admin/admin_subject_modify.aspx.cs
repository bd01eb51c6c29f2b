/*
 * Adds a vote subject or edits one, depending on whether the id query value is empty. Page_Load
 * fills the subject box and the qx date from the stored row, or puts the current time into qx for
 * a new subject. submit_ServerClick then writes the posted values with an insert or an update.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace sellerex.Admin
{
    /// <summary>
    /// admin_subject_modify 的摘要说明。
    /// </summary>
    public class admin_subject_modify : System.Web.UI.Page
    {

        //引用公共类
        Xh_Class XH = new Xh_Class();

        //建立数据库连接对象
        public OleDbConnection MyConn = new Xh_Class().conn();

        /// <summary>
        /// Read from the query string on every request, so the submit handler, which runs after
        /// Load, sees the same id.
        /// </summary>
        public string id;
        protected System.Web.UI.HtmlControls.HtmlInputText subject;
        protected System.Web.UI.HtmlControls.HtmlInputText qx;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.HtmlControls.HtmlInputButton submit;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //判断用户是否已经登录
            if (Session["Admin"] == null || Session["Admin"].ToString() != XH.XH_Sys("UserName"))
            {
                Response.Write("<script>parent.location='login.aspx'</script>");
                Response.End();
            }

            //投票主题ID号
            id = Request.QueryString["id"];

            //OleDbCommand对象，查询数据库
            if (id == "" || id == null) qx.Value = System.DateTime.Now.ToString();
            else
            {
                OleDbCommand MyCommand = new OleDbCommand("select * from xh_subject where id=?", MyConn);
                MyCommand.Parameters.Add(new OleDbParameter("@id", id));
                MyCommand.Connection.Open();
                OleDbDataReader MyData = MyCommand.ExecuteReader();
                // If the id matches no subject the boxes keep their rendered values, and a later
                // submit updates no row.
                if (MyData.Read())
                {
                    subject.Value = MyData["subject"].ToString();
                    qx.Value = MyData["qx"].ToString();
                }
                MyData.Close();
                MyCommand.Dispose();
                MyConn.Close();
            }
        }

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
            this.submit.ServerClick += new System.EventHandler(this.submit_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        //提交操作
        private void submit_ServerClick(object sender, System.EventArgs e)
        {
            //如果验证通过
            if (Page.IsValid == true)
            {
                //读取页面表单的值
                string tsubject = XH.XH_ClearHTML(Request.Form["subject"]);
                // The form values are read directly because Page_Load runs again on the postback
                // and refills the controls from the database; both strings pass through
                // XH.XH_ClearHTML first.
                string tqx = XH.XH_ClearHTML(Request.Form["qx"]);


                //SQL语句
                string MySql;
                //如果是添加信息（ID号为空），则执行添加信息操作，否则执行更新操作。
                if (id != "" && id != null)
                {
                    MySql = "update xh_subject set subject=?,qx=? where id=?";
                }
                else
                {
                    MySql = "insert into xh_subject (subject,qx) values (?,?)";
                }
                //OleDbCommand SQL语句
                OleDbCommand MyCommand = new OleDbCommand(MySql, MyConn);
                // Parameters are bound by position, so these shared Adds serve both statements:
                // subject and qx first, and id only for the update, where its ? comes last.
                MyCommand.Parameters.Add(new OleDbParameter("@subject", tsubject));
                MyCommand.Parameters.Add(new OleDbParameter("@qx", tqx));
                if (id != "" && id != null) MyCommand.Parameters.Add(new OleDbParameter("@id", id));
                MyCommand.Connection.Open();
                MyCommand.ExecuteNonQuery();
                MyCommand.Dispose();
                MyConn.Close();
                // The same message is shown after an insert and after an update, then the browser
                // returns to the subject list.
                Response.Write("<script>alert('编辑投票主题成功！');location.href='admin_subject.aspx'</script>");
            }
        }
    }
}

/*
 * Lets a signed-in administrator change the stored admin username and password. Page_Load turns
 * away any request whose session value doesn't match XH.XH_Sys("UserName"). On the first GET only,
 * it fills the username box from xh_config. cmdModify_ServerClick then writes back the posted name
 * and a SHA1 hash of the posted password. Both methods share the page-level MyConn, opening it for
 * one command and closing it again.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace sellerex.Admin
{
    /// <summary>
    /// admin_admin 的摘要说明。
    /// </summary>
    public class admin_admin : System.Web.UI.Page
    {
        //引用公共类
        private Xh_Class XH = new Xh_Class();

        //建立数据库连接对象
        public OleDbConnection MyConn = new Xh_Class().conn();
        protected System.Web.UI.HtmlControls.HtmlInputText username;
        protected System.Web.UI.HtmlControls.HtmlInputText password;
        protected System.Web.UI.HtmlControls.HtmlInputText password1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.HtmlControls.HtmlInputButton cmdModify;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //判断用户是否已经登录
            if (Session["Admin"] == null || Session["Admin"].ToString() != XH.XH_Sys("UserName"))
            {
                // The script sets the parent frame's location, so the whole frameset goes to the
                // login page rather than just this frame; Response.End then stops the request so
                // nothing below runs.
                Response.Write("<script>parent.location='login.aspx'</script>");
                Response.End();
            }

            //输出已存的管理员账户（回发时不覆盖要验证和保存的输入）
            if (IsPostBack) return;
            string strSql = "select username from xh_config";
            OleDbCommand MyCommand = new OleDbCommand(strSql, MyConn);
            MyCommand.Connection.Open();
            OleDbDataReader MyData = MyCommand.ExecuteReader();
            // Only the first row of xh_config is read; if the table is empty the box keeps
            // whatever value the markup gives it.
            if (MyData.Read())
                username.Value = MyData["username"].ToString();
            MyData.Close();
            MyCommand.Dispose();
            MyConn.Close();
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
            this.cmdModify.ServerClick += new System.EventHandler(this.cmdModify_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void cmdModify_ServerClick(object sender, System.EventArgs e)
        {
            //如果验证有效
            if (Page.IsValid == true)
            {
                //根据参数发送SQL语句
                string txtUser = Request.Form["username"];
                // The posted password is replaced below by its SHA1 digest, a hex string from
                // HashPasswordForStoringInConfigFile, so only the hash is written to the database.
                string txtPass = Request.Form["password"];

                //将密码加密
                txtPass = FormsAuthentication.HashPasswordForStoringInConfigFile(txtPass, "SHA1");
                //SQL语句生成
                string strSql;
                // With no WHERE clause the update applies to every row of xh_config. OleDb binds
                // the ? markers by position, so the parameters must be added in the same order:
                // name first, then password.
                strSql = "update xh_config set username=?,[password]=?";
                //生成SQL对象
                OleDbCommand MyCommand = new OleDbCommand(strSql, MyConn);
                MyCommand.Parameters.Add(new OleDbParameter("@username", txtUser));
                MyCommand.Parameters.Add(new OleDbParameter("@password", txtPass));
                MyCommand.Connection.Open();
                MyCommand.ExecuteNonQuery();
                MyCommand.Dispose();
                MyConn.Close();

                Response.Write("<script>alert('修改管理员信息成功！');location.href='admin_admin.aspx'</script>");
            }
        }

    }
}

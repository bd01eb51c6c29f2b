/*
 * Admin login page. On the button's server click it hashes the posted password with SHA1 and looks
 * for an xh_config row that matches the posted user name and that hash. With no match it alerts
 * and sends the browser back to login.aspx; with a match it stores the row's UserName in
 * Session["Admin"] and redirects to admin_index.aspx. OnInit wires the click handler before the
 * base init runs, so the postback event reaches it.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace sellerex.Admin
{
    /// <summary>
    /// login 管理员登录。
    /// </summary>
    public class login : System.Web.UI.Page
    {
        //建立数据库连接对象
        public OleDbConnection MyConn = new Xh_Class().conn();
        protected System.Web.UI.HtmlControls.HtmlInputText username;
        protected System.Web.UI.HtmlControls.HtmlInputText password;
        protected System.Web.UI.HtmlControls.HtmlInputButton cmdLogin;

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.cmdLogin.ServerClick += new System.EventHandler(this.cmdLogin_ServerClick);
        }
        #endregion

        //用户名和密码（与 admin_admin.aspx 一样以SHA1加密）与 xh_config 相符时登录
        private void cmdLogin_ServerClick(object sender, System.EventArgs e)
        {
            // The query compares against this hash rather than the posted text, so the password
            // column has to hold the hex SHA1 digest this call returns.
            string txtPass = FormsAuthentication.HashPasswordForStoringInConfigFile(Request.Form["password"], "SHA1");
            OleDbCommand MyCommand = new OleDbCommand("select * from xh_config where username=? and [password]=?", MyConn);
            // Jet binds '?' marks by position, so the user name has to be added before the
            // password, whatever names the parameters carry.
            MyCommand.Parameters.Add(new OleDbParameter("@username", Request.Form["username"]));
            MyCommand.Parameters.Add(new OleDbParameter("@password", txtPass));
            MyCommand.Connection.Open();
            OleDbDataReader MyData = MyCommand.ExecuteReader();
            // Only the first matching row is read, and null marks that no row matched.
            string txtUser = MyData.Read() ? MyData["UserName"].ToString() : null;
            MyData.Close();
            MyCommand.Dispose();
            MyConn.Close();

            if (txtUser == null)
            {
                Response.Write("<script>alert('用户名或密码错误！');location.href='login.aspx'</script>");
                // Response.End stops the request here, so the session is set only after a match.
                Response.End();
            }
            Session["Admin"] = txtUser;
            Response.Redirect("admin_index.aspx");
        }
    }
}

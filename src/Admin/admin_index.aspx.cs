/*
 * Guards the admin start page and does nothing else: Page_Load compares Session["Admin"] with
 * XH.XH_Sys("UserName") and, when the session value is missing or different, sends the parent
 * frame to login.aspx and ends the response.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace sellerex.Admin
{
    /// <summary>
    /// admin_index 的摘要说明。
    /// </summary>
    public class admin_index : System.Web.UI.Page
    {
        //引用公共类
        private Xh_Class XH = new Xh_Class();

        private void Page_Load(object sender, System.EventArgs e)
        {
            //判断用户是否已经登录
            if (Session["Admin"] == null || Session["Admin"].ToString() != XH.XH_Sys("UserName"))
            {
                // Targeting parent.location moves the whole frameset, not only this frame, to the
                // login page.
                Response.Write("<script>parent.location='login.aspx'</script>");
                Response.End();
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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}

/*
 * Produces JavaScript output for a poll's voting form, so every error message is written as a
 * document.write statement rather than plain HTML. Page_Load checks the sid query value and
 * rejects a missing subject or one whose qx date has passed. It reads the WebUrl, WebName and
 * SystemUrl settings and binds the poll's titles with their questions to RptTitle. The connection
 * is opened and closed around each step, and the final fills let the data adapter open it
 * themselves.
 */
using System;

namespace sellerex
{
    public class vote : System.Web.UI.Page
    {
        private Xh_Class XH=new Xh_Class();
        private System.Data.OleDb.OleDbConnection MyConn=new Xh_Class().conn();
        /// <summary>
        /// Filled from the first xh_config row; they stay null if that table has no rows.
        /// </summary>
        public string WebUrl;
        public string WebName;
        public string SystemUrl;
        protected System.Web.UI.WebControls.Repeater RptTitle;

        #region "Web 窗体设计器生成的代码"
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
        #region "读模板"
            
        private void Page_Load(object sender, System.EventArgs e)
        {
           
            string vR_id = Request.QueryString["sid"];
            // A missing, empty or non-numeric sid writes a message, and Response.End stops the
            // page there.
            if (vR_id=="" || vR_id==null)  
            {
                Response.Write("document.write('<div align=center><font color=red>参数sid不能为空值！！</font></div>');");
                Response.End();
            }
            if(!Xh_Class.IsNumeric(vR_id))
            {
                Response.Write("document.write('<div align=center><font color=red>参数sid必须为数字！！</font></div>');");
                Response.End();
            }

            System.Data.OleDb.OleDbDataReader objReader;
            System.Data.OleDb.OleDbCommand vCommand=new System.Data.OleDb.OleDbCommand("select * from xh_subject where id=" + vR_id,MyConn);
            vCommand.Connection.Open();
            objReader=vCommand.ExecuteReader();
            if (objReader.Read())
            {
                // The qx column is read as a date; a value earlier than now marks the subject
                // expired and ends the output.
                if(Convert.ToDateTime(objReader["qx"].ToString())<System.DateTime.Now)
                {
                    objReader.Close();
                    vCommand.Dispose();
                    MyConn.Close();
                    Response.Write("document.write('<div align=center><font color=red>该主题已经到期！</font></div>');");
                    Response.End();
                }
            }
            else
            {
                objReader.Close();
                vCommand.Dispose();
                MyConn.Close();
                Response.Write("document.write('<div align=center><font color=red>参数sid记录不存在！！</font></div>');");
                Response.End();
            }
            objReader.Close();
            vCommand.Dispose();
            // Closed here and reopened below, so each step holds the connection only while it
            // runs.
            MyConn.Close();

            System.Data.OleDb.OleDbDataReader objReader2;
            System.Data.OleDb.OleDbCommand vCommand2=new System.Data.OleDb.OleDbCommand("select * from xh_config",MyConn);
            vCommand2.Connection.Open();
            objReader2=vCommand2.ExecuteReader();
            if (objReader2.Read())
            {
                WebUrl=objReader2["WebUrl"].ToString();
                WebName=objReader2["WebName"].ToString();
                SystemUrl=objReader2["SystemUrl"].ToString();
            }
            objReader2.Close();
            vCommand2.Dispose();
            MyConn.Close();

            // The poll's titles, each with its questions through "myrelation", as view.aspx binds them.
            System.Data.DataSet vDataSet=new System.Data.DataSet();
            // The connection is closed at this point; Fill opens it and closes it again after each
            // fill.
            System.Data.OleDb.OleDbDataAdapter vDataAdapter=new System.Data.OleDb.OleDbDataAdapter("select * from xh_title where sid=?",MyConn);
            vDataAdapter.SelectCommand.Parameters.AddWithValue("?",vR_id);
            vDataAdapter.Fill(vDataSet,"xhTitle");
            // The sid parameter added above is kept when the text changes, so the question query
            // is filtered by the same sid.
            vDataAdapter.SelectCommand.CommandText="select * from xh_question where sid=?";
            vDataAdapter.Fill(vDataSet,"xhQt");
            // Adding the relation checks the loaded rows, so a question whose tid matches no title
            // of this poll makes it throw.
            vDataSet.Relations.Add("myrelation",vDataSet.Tables["xhTitle"].Columns["id"],vDataSet.Tables["xhQt"].Columns["tid"]);
            RptTitle.DataSource=vDataSet.Tables["xhTitle"];
            DataBind();
        }
        #endregion
    }
}

/*
 * Shows a poll's results and, when the form is posted with the vote button, records the vote
 * first. Page_Load checks the sid query value and confirms the subject row exists. It then loads
 * the settings from xh_config and can block repeat votes by client address within a window of
 * hours. It adds one to each chosen question's ps and to each answered title's vcount, then binds
 * the titles with their questions to RptTitle. One connection, MyConn, is opened early in
 * Page_Load and shared by every command until the final close, and reZps reads from it too, so
 * reZps only works while that connection is open.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace sellerex.Admin
{
    public class view : System.Web.UI.Page
    {
        private Xh_Class XH=new Xh_Class();
        private System.Data.OleDb.OleDbConnection MyConn=new Xh_Class().conn();
        /// <summary>
        /// Filled from the first xh_config row in Page_Load; if that table has no rows these keep
        /// false, false and 0.
        /// </summary>
        public bool RestrictIP;
        public bool AllowView;

        /// <summary>
        /// Window in hours, matching the 'h' unit given to datediff in the address checks below.
        /// </summary>
        public int refuseTime;
        public string sid;

        protected System.Web.UI.WebControls.Repeater RptTitle;
        protected System.Web.UI.WebControls.Repeater RptQt;

        /// <summary>
        /// Attaches Page_Init to Init; Page_Init calls InitializeComponent, which subscribes
        /// Page_Load, the same thing OnInit already does.
        /// </summary>
        public void NestedRepeater()
        {
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            sid=Request.QueryString["sid"];
            // A missing or empty sid, or a non-numeric one below, sends an alert script that
            // closes the window; Response.End stops the page there, so the rest of Page_Load never
            // runs.
            if (sid=="" || sid==null)
            {
                Response.Write("<script>alert('ID号不能为空！');window.close()</script>");
                Response.End();
            }
            if(!Xh_Class.IsNumeric(sid))
            {
                Response.Write("<script>alert('ID号必须为数字！');window.close()</script>");
                Response.End();
            }

            System.Data.OleDb.OleDbDataReader objReader;
            System.Data.OleDb.OleDbCommand vCommand=new System.Data.OleDb.OleDbCommand("select * from xh_subject where id=?",MyConn);
            // OleDb ignores parameter names and binds by position, so each ? is filled in the
            // order the values are added.
            vCommand.Parameters.AddWithValue("?",sid);
            // The connection opened here stays open for every later command through the final
            // close, including the vote updates and the DataSet fills.
            vCommand.Connection.Open();
            objReader=vCommand.ExecuteReader();
            if(!objReader.HasRows)
            {
                objReader.Close();
                vCommand.Dispose();
                MyConn.Close();
                Response.Write("<script>alert('该ID号得投票不存在或已经被删除！');window.close()</script>");
                Response.End();
            }
            // Closed before the next ExecuteReader runs on the same command and connection.
            objReader.Close();

            vCommand.Parameters.Clear();
            // Parameters are cleared because this query has no placeholder; only the first
            // settings row is read.
            vCommand.CommandText="select * from xh_config";
            objReader=vCommand.ExecuteReader();
            if(objReader.Read())
            {
                // The values go through ToString, so Convert.ToBoolean expects text such as True
                // or False and ToInt32 a whole number; other text throws.
                RestrictIP=System.Convert.ToBoolean(objReader["RestrictIP"].ToString());
                AllowView=System.Convert.ToBoolean(objReader["AllowView"].ToString());
                refuseTime=System.Convert.ToInt32(objReader["refuseTime"].ToString());
            }
            objReader.Close();
            vCommand.Dispose();

            string vSaveMsg=Request.Form["submit"];
            // Votes are counted only when the posted submit field equals the vote button's text;
            // any other request goes straight to showing results.
            if(vSaveMsg=="投票") 
            {
                if(RestrictIP)
                {
                    string vIP=Request.ServerVariables["REMOTE_ADDR"];

                    // Matches a row for this poll and address recorded less than refuseTime hours
                    // ago; with refuseTime 24, a vote 5 hours earlier blocks this one, while one
                    // 30 hours earlier does not.
                    System.Data.OleDb.OleDbCommand vIpCommand=new System.Data.OleDb.OleDbCommand("select * from xh_ip where sid=? and ip=? and datediff('h',vtime,'" + System.DateTime.Now + "')<"+refuseTime,MyConn);
                    vIpCommand.Parameters.AddWithValue("?",sid);
                    vIpCommand.Parameters.AddWithValue("?",vIP);
                    System.Data.OleDb.OleDbDataReader objIpReader=vIpCommand.ExecuteReader();
                    if (objIpReader.HasRows) 
                    {
                        objIpReader.Close();
                        vIpCommand.Dispose();
                        MyConn.Close();
                        Response.Write("<script>alert('你已经投过票了！');window.close()</script>");
                        Response.End();
                    }
                    else
                    {
                        objIpReader.Close();
                        // The sid and address parameters from the check are still attached, so
                        // they fill the two placeholders here in the same order; the time is
                        // written as text.
                        vIpCommand.CommandText="insert into xh_ip (sid,ip,vtime) values (?,?,'" + System.DateTime.Now + "')";
                        vIpCommand.ExecuteNonQuery();
                    }
                    // Cleared because the purge below has no placeholders; it drops rows older
                    // than refuseTime hours for every poll, not just this one.
                    vIpCommand.Parameters.Clear();
                    vIpCommand.CommandText="delete from xh_ip where datediff('h',vtime,'" + System.DateTime.Now + "')>" + refuseTime;
                    vIpCommand.ExecuteNonQuery();
                    vIpCommand.Dispose();
                }

                string[] vQda;
                System.Data.OleDb.OleDbCommand vCommand3=new System.Data.OleDb.OleDbCommand();
                System.Data.OleDb.OleDbCommand vCommand2=new System.Data.OleDb.OleDbCommand("select * from xh_title where sid=?",MyConn);
                vCommand2.Parameters.AddWithValue("?",sid);
                System.Data.OleDb.OleDbDataReader objReader2=vCommand2.ExecuteReader();
                if(objReader2.HasRows)
                {
                    while(objReader2.Read())
                    {
                        // Each title's answers arrive in the form field named by that title's id,
                        // as comma-separated question ids.
                        string vKeys=Request.Form[objReader2["id"].ToString()].Trim();
                        vQda=vKeys.Split(',');
                        // The loop stops before the last split piece and skips empty ones; for
                        // "3,5," the pieces are "3", "5" and "", so questions 3 and 5 each gain
                        // one.
                        for(int i=0;i<vQda.Length-1;i++)
                        {
                            if(vQda[i]!="")
                            {
                                vCommand3.CommandText="update xh_question set ps=ps+1 where id=?";
                                vCommand3.Parameters.Clear();
                                vCommand3.Parameters.AddWithValue("?",vQda[i]);
                                vCommand3.Connection=MyConn;
                                vCommand3.ExecuteNonQuery();
                            }
                        }    
                        // With spaces and commas removed, anything left means at least one answer
                        // was given, so the title's vcount rises once per ballot; "3,5," becomes
                        // "35" and counts, while ", ," becomes empty and does not.
                        string vNoGet=Request.Form[objReader2["id"].ToString()].Replace(" ","").Replace(",","");
                        if(vNoGet!="" && vNoGet!=null)
                        {
                            vCommand3.Parameters.Clear();
                            vCommand3.CommandText="update xh_title set vcount=vcount+1 where id=" + objReader2["id"].ToString();
                            vCommand3.Connection=MyConn;
                            vCommand3.ExecuteNonQuery();
                        }
                    }
                }
                vCommand3.Dispose();

                objReader2.Close();
                vCommand2.Dispose();
            }
            // Checked after any vote is saved, so a vote is still recorded even when the results
            // are then hidden behind the login page.
            if (AllowView && Session["admin"]==null)
            {
                MyConn.Close();
                Response.Write("<script>alert('管理员设置为不允许查看投票结果，如果你是管理员，请登陆后再查看！');location.href='login.aspx'</script>");
                Response.End();
            }

            DataSet vDataSet=new DataSet();
            System.Data.OleDb.OleDbDataAdapter vDataAdapter=new System.Data.OleDb.OleDbDataAdapter("select * from xh_title where sid=?",MyConn);
            vDataAdapter.SelectCommand.Parameters.AddWithValue("?",sid);
            vDataAdapter.Fill(vDataSet,"xhTitle");
            System.Data.OleDb.OleDbDataAdapter vDataAdapter2=new System.Data.OleDb.OleDbDataAdapter("select * from xh_question where sid=?",MyConn);
            vDataAdapter2.SelectCommand.Parameters.AddWithValue("?",sid);
            vDataAdapter2.Fill(vDataSet,"xhQt");
            // Links each title's id to its questions' tid so the nested rows can be walked; adding
            // it also adds constraints, so a question whose tid has no title in this poll makes
            // this throw.
            vDataSet.Relations.Add("myrelation",vDataSet.Tables["xhTitle"].Columns["id"],vDataSet.Tables["xhQt"].Columns["tid"]);
            RptTitle.DataSource=vDataSet.Tables["xhTitle"];
            DataBind();
            // Comes after DataBind, so anything that calls reZps during binding still finds the
            // connection open.
            MyConn.Close();
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
             InitializeComponent();
        }
        
        /// <summary>
        /// Adds up the ps counts of all questions with the given tid, giving 0 when there are none;
        /// it neither opens nor closes MyConn, so it needs the connection already open.
        /// </summary>
        public int reZps(string tid)
        {
            int vTotal=0;
            System.Data.OleDb.OleDbCommand mCommand=new System.Data.OleDb.OleDbCommand("select * from xh_question where tid=?",MyConn);
            mCommand.Parameters.AddWithValue("?",tid);
            System.Data.OleDb.OleDbDataReader objReader4=mCommand.ExecuteReader();
            while(objReader4.Read())
            {
                vTotal=vTotal+Convert.ToInt32(objReader4["ps"].ToString());
            }
            objReader4.Close();
            mCommand.Dispose();
            return vTotal;
        }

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
    }
}

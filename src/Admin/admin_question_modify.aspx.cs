/*
 * Adds a vote question or edits an existing one, depending on whether the id query value is empty.
 * On the first request, Page_Load fills the subject list and then the title list for the default
 * or stored subject. For an edit it also preloads the question text and ps. On postbacks the
 * options come back from view state and only id is refreshed. Changing the subject reloads the
 * titles through sid_ServerChange, and Submit1_ServerClick inserts or updates the row from the
 * posted form values.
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
    /// admin_question_modify 的摘要说明。
    /// </summary>
    public class admin_question_modify : System.Web.UI.Page
    {

        //引用公共类
        Xh_Class XH = new Xh_Class();

        //建立数据库连接对象
        public OleDbConnection MyConn = new Xh_Class().conn();

        /// <summary>
        /// Set from the query string on every request, postbacks included, because
        /// Submit1_ServerClick runs after Load and uses it to choose between insert and update.
        /// </summary>
        public string id;
        protected System.Web.UI.HtmlControls.HtmlSelect sid;
        protected System.Web.UI.HtmlControls.HtmlSelect tid;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.HtmlControls.HtmlInputText ps;
        protected System.Web.UI.HtmlControls.HtmlInputText question;
        protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //判断用户是否已经登录
            if (Session["Admin"] == null || Session["Admin"].ToString() != XH.XH_Sys("UserName"))
            {
                Response.Write("<script>parent.location='login.aspx'</script>");
                Response.End();
            }

            //投票问题ID号
            id = Request.QueryString["id"];
            //回发时选项已在视图状态中，选择主题后由 sid_ServerChange 重新读取标题
            if (IsPostBack) return;

            //OleDbCommand对象，查询数据库
            if (id == "" || id == null)
            {
                string defsid = "";
                OleDbDataReader MyData, MyData1;

                // 读取投票主题为选项
                OleDbCommand MyCommand = new OleDbCommand("select * from xh_subject order by id desc", MyConn);
                // The connection opened here stays open for the title query below, which runs on
                // the same MyConn without opening it again; it is closed only at the end of this
                // branch.
                MyCommand.Connection.Open();
                MyData = MyCommand.ExecuteReader();
                int i = 0;
                while (MyData.Read())
                {
                    // Subjects are read newest id first, so the first row becomes the default
                    // subject whose titles get listed; each option takes the subject name as text
                    // and its id as value.
                    if (i == 0) defsid = MyData["id"].ToString();
                    sid.Items.Insert(i, MyData["subject"].ToString());
                    sid.Items[i].Text = MyData["subject"].ToString();
                    sid.Items[i].Value = MyData["id"].ToString();
                    i++;
                }
                MyData.Close();
                MyCommand.Dispose();

                // 读取投票标题为选项
                OleDbCommand MyCommand1 = new OleDbCommand("select * from xh_title where sid=" + defsid, MyConn);
                // Titles are listed for defsid only; the subject list shows its first item when
                // none is selected, so the two lists match on first load.
                MyData1 = MyCommand1.ExecuteReader();
                i = 0;
                while (MyData1.Read())
                {
                    tid.Items.Insert(i, MyData1["title"].ToString());
                    tid.Items[i].Text = MyData1["title"].ToString();
                    tid.Items[i].Value = MyData1["id"].ToString();
                    i++;
                }
                MyData1.Close();
                MyCommand1.Dispose();

                MyConn.Close();
            }
            else
            {
                string tsid = "";
                string ttid = "";
                string tquestion = "";
                string tps = "";
                OleDbDataReader MyData, MyData1;


                // 读取投票问题
                OleDbCommand MyCommand = new OleDbCommand("select * from xh_question where id=?", MyConn);
                // If no question has this id the reader returns no row and the fields stay empty,
                // so the form shows blank text and no stored selection.
                MyCommand.Parameters.Add(new OleDbParameter("@id", id));
                MyCommand.Connection.Open();
                MyData = MyCommand.ExecuteReader();
                if (MyData.Read())
                {
                    tsid = MyData["sid"].ToString();
                    ttid = MyData["tid"].ToString();
                    tquestion = MyData["question"].ToString();
                    tps = MyData["ps"].ToString();
                }
                MyData.Close();
                MyCommand.Dispose();

                // These fill the text boxes only on the first request; posted edits survive a
                // postback because Page_Load returns before reaching here.
                question.Value = tquestion;
                ps.Value = tps;

                // 读取投票主题为选项
                OleDbCommand MyCommand2 = new OleDbCommand("select * from xh_subject order by id desc", MyConn);
                MyData1 = MyCommand2.ExecuteReader();
                int i = 0;
                while (MyData1.Read())
                {
                    sid.Items.Insert(i, MyData1["subject"].ToString());
                    sid.Items[i].Text = MyData1["subject"].ToString();
                    sid.Items[i].Value = MyData1["id"].ToString();
                    // The option whose id equals the stored sid becomes selected; the ids are
                    // compared as strings, so a stored sid of 4 selects the option with value "4".
                    if (MyData1["id"].ToString() == tsid) sid.SelectedIndex = i;
                    i++;
                }
                MyData1.Close();
                MyCommand2.Dispose();

                // 读取投票标题为选项
                OleDbCommand MyCommand1 = new OleDbCommand("select * from xh_title where sid=" + tsid, MyConn);
                MyData1 = MyCommand1.ExecuteReader();
                i = 0;
                while (MyData1.Read())
                {
                    tid.Items.Insert(i, MyData1["title"].ToString());
                    tid.Items[i].Text = MyData1["title"].ToString();
                    tid.Items[i].Value = MyData1["id"].ToString();
                    if (MyData1["id"].ToString() == ttid) tid.SelectedIndex = i;
                    i++;
                }
                MyData1.Close();
                MyCommand1.Dispose();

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
            this.sid.ServerChange += new System.EventHandler(this.sid_ServerChange);
            this.tid.ServerChange += new System.EventHandler(this.tid_ServerChange);
            this.Submit1.ServerClick += new System.EventHandler(this.Submit1_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Runs after Page_Load on a postback in which the subject selection changed.
        /// </summary>
        private void sid_ServerChange(object sender, System.EventArgs e)
        {
            // sid.Value is the value of the selected option, which is the subject id set when the
            // list was filled.
            string psid = sid.Value;

            OleDbDataReader MyData1;

            // 读取投票标题为选项
            OleDbCommand MyCommand1 = new OleDbCommand("select * from xh_title where sid=?", MyConn);
            MyCommand1.Parameters.Add(new OleDbParameter("@sid", psid));
            MyCommand1.Connection.Open();
            MyData1 = MyCommand1.ExecuteReader();
            int i = 0;
            // Clearing first drops the previous subject's titles, so a subject with no titles
            // leaves the list empty.
            tid.Items.Clear();
            while (MyData1.Read())
            {
                tid.Items.Insert(i, MyData1["title"].ToString());
                tid.Items[i].Text = MyData1["title"].ToString();
                tid.Items[i].Value = MyData1["id"].ToString();
                i++;
            }
            MyData1.Close();
            MyCommand1.Dispose();
            MyConn.Close();
        }

        private void tid_ServerChange(object sender, System.EventArgs e)
        {

        }
    
        //提交操作
        private void Submit1_ServerClick(object sender, System.EventArgs e)
        {
            //如果验证通过
            if (Page.IsValid == true)
            {
                //读取页面表单的值
                string tsid = Request.Form["sid"];
                // The form posts option values, so sid and tid hold the chosen subject and title
                // ids.
                string ttid = Request.Form["tid"];

                //HTML过滤
                string tquestion = XH.XH_ClearHTML(Request.Form["question"]);
                // question and ps both pass through XH.XH_ClearHTML before they are stored; the
                // two select values do not.
                string tps = XH.XH_ClearHTML(Request.Form["ps"]);


                //如果是添加信息（ID号为空），则执行添加信息操作，否则执行更新操作。
                if (id == "" || id == null)
                {
                    //OleDbCommand SQL语句
                    OleDbCommand MyCommand = new OleDbCommand("insert into xh_question (sid,tid,question,ps) values (?,?,?,?)", MyConn);
                    // OleDb binds ? markers by position, so these Adds must follow the column
                    // order sid, tid, question, ps.
                    MyCommand.Parameters.Add(new OleDbParameter("@sid", tsid));
                    MyCommand.Parameters.Add(new OleDbParameter("@tid", ttid));
                    MyCommand.Parameters.Add(new OleDbParameter("@question", tquestion));
                    MyCommand.Parameters.Add(new OleDbParameter("@ps", tps));
                    MyCommand.Connection.Open();
                    MyCommand.ExecuteNonQuery();
                    MyCommand.Dispose();
                    MyConn.Close();

                    //返回成功
                    Response.Write("<script>alert('添加投票问题成功！');location.href='admin_question.aspx'</script>");
                }
                else
                {
                    //OleDbCommand SQL语句
                    OleDbCommand MyCommand = new OleDbCommand("update xh_question set sid=?,tid=?,question=?,ps=? where id=?", MyConn);
                    MyCommand.Parameters.Add(new OleDbParameter("@sid", tsid));
                    MyCommand.Parameters.Add(new OleDbParameter("@tid", ttid));
                    MyCommand.Parameters.Add(new OleDbParameter("@question", tquestion));
                    MyCommand.Parameters.Add(new OleDbParameter("@ps", tps));
                    // id is added last because its marker is the final ? in the update, after the
                    // four SET values.
                    MyCommand.Parameters.Add(new OleDbParameter("@id", id));
                    MyCommand.Connection.Open();
                    MyCommand.ExecuteNonQuery();
                    MyCommand.Dispose();
                    MyConn.Close();

                    //返回成功
                    Response.Write("<script>alert('编辑投票问题成功！');location.href='admin_question.aspx'</script>");
                }
            }
        }
    }
}

// Stand-in for Wuqi.Webdiyer's AspNetPager, which no package registry serves: the members the
// pages call, page links that post back, and the page kept in view state across postbacks.
using System;
using System.Web.UI;

namespace Wuqi.Webdiyer
{
    public class PageChangedEventArgs : EventArgs
    {
        public readonly int NewPageIndex;

        public PageChangedEventArgs(int newPageIndex) { NewPageIndex = newPageIndex; }
    }

    public delegate void PageChangedEventHandler(object src, PageChangedEventArgs e);

    public class AspNetPager : Control, IPostBackEventHandler
    {
        public event PageChangedEventHandler PageChanged;

        public int PageSize { get; set; } = 10;

        public int CurrentPageIndex
        {
            get { return ViewState["page"] == null ? 1 : (int)ViewState["page"]; }
            set { ViewState["page"] = value; }
        }

        public int RecordCount
        {
            get { return ViewState["count"] == null ? 0 : (int)ViewState["count"]; }
            set { ViewState["count"] = value; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (PageChanged != null) PageChanged(this, new PageChangedEventArgs(int.Parse(eventArgument)));
        }

        // The current page plain, every other page a link that posts back its number.
        protected override void Render(HtmlTextWriter writer)
        {
            int pages = (RecordCount + PageSize - 1) / PageSize;
            for (int i = 1; i <= pages; i++)
            {
                if (i == CurrentPageIndex) writer.Write(" <b>" + i + "</b>");
                else writer.Write(" <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) + "\">" + i + "</a>");
            }
        }
    }
}

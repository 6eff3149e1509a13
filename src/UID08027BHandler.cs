namespace Ixlelin.UserPanel
{
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;

	/// <summary>
	/// The start: web.config maps UID08027B.aspx here, and each request runs one UID08027BUI.
	/// </summary>
	public class UID08027BHandler : IHttpHandler, IRequiresSessionState
	{
		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			UID08027BUI objUID08027BUI = new UID08027BUI();
			objUID08027BUI.OnInit(context);
			objUID08027BUI.Process();
			objUID08027BUI.Render(new HtmlTextWriter(context.Response.Output));
		}
	}
}

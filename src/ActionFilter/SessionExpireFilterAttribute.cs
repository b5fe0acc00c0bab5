/*
 * Global MVC filter that redirects to /Home/Index when the session was just created although the
 * browser still sent an ASP.NET_SessionId cookie, which is how an expired session appears.
 */
using System.Web;
using System.Web.Mvc;

namespace B2CPortal.ActionFilter
{
    /// <summary>
    /// Summary description for SessionExpire
    /// </summary>
    public class SessionExpireFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpContext ctx = HttpContext.Current;
            // Home is exempt so the redirect target cannot trigger this filter again and loop.
            if (filterContext.ActionDescriptor.ControllerDescriptor.ControllerName != "Home")
            { 
                if (ctx.Session != null)
                {
                    if (ctx.Session.IsNewSession)
                    {
                        string sessionCookie = ctx.Request.Headers["Cookie"];
                        if ((null != sessionCookie) && (sessionCookie.IndexOf("ASP.NET_SessionId") >= 0))
                        {
                            ctx.Response.Redirect("/Home/Index");
                        }
                    }
                }
            }

            base.OnActionExecuting(filterContext);
        }
    }
}

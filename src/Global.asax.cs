/*
 * Runs at application start and registers areas, then global filters, then routes, so all of them
 * are in place before requests are routed.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace B2CPortal
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            App_Start.FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}

using System.Web;
using System.Web.Mvc;

namespace B2CPortal.App_Start
{
    public class FilterConfig
    {
        /// <summary>
        /// Registering the filter globally runs the session check before every action of every
        /// controller.
        /// </summary>
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            //To Check the Session Time is Over or Not, If over Redirect to Index Methods In Home Controller
            filters.Add(new ActionFilter.SessionExpireFilterAttribute());
        }
    }
}

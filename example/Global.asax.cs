/*
 * Maps MVC routes at startup. On each request it builds the current principal from a request
 * header, so controllers can read User.Identity.Name.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace UserSettings.Example
{
    public class Global : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}");
        }

        // Заменяет вход на сайт: пользователь запроса берется из заголовка X-User.
        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            string userName = Request.Headers["X-User"];
            // A missing or empty header leaves Context.User as it was. The principal made here
            // carries no roles.
            if (!string.IsNullOrEmpty(userName))
            {
                Context.User = new GenericPrincipal(new GenericIdentity(userName), new string[0]);
            }
        }
    }
}

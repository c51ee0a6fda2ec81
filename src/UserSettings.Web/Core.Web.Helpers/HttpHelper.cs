/*
 * Sets the current response to 400 Bad Request; HttpContext.Current must be set.
 */
using System.Net;
using System.Web;

namespace Core.Web.Helpers
{
    public static class HttpHelper
    {
        public static void SetBadRequestSatus()
        {
            HttpContext.Current.Response.StatusCode = (int)HttpStatusCode.BadRequest;
        }
    }
}

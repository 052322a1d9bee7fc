/*
 * Base for the MVC controllers, holding their shared session object and a factory for API
 * controllers.
 */
using RenviFen.Util;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;

namespace RenviFen.Controllers
{
    public class BaseController : Controller
    {
        /// <summary>
        /// Static field, so one instance is shared by every controller and request in the process.
        /// </summary>
        public static IFFSession SessionObj = new FFSession();
        public static string controllertype;
        public ApiController GetController(string type)
        {
            switch (type)
            {
                case ("AUTH"):
                    {
                        return new API.AuthApiController();                       
                    }

            }
            return null;
        }
    }
}

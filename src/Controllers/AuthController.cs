using System;
using System.Web;
using System.Web.Mvc;

namespace RenviFen.Controllers
{
    /// <summary>
    /// Controller to manage login and registration pages
    /// </summary>
    public class AuthController : BaseController
    {
        /// <summary>
        /// Default view loading
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Redirect to Registration view
        /// </summary>
        /// <returns></returns>
        public ActionResult ViewRegister()
        {
            // The view name is given explicitly because the action name differs. Without it MVC
            // would look for a ViewRegister view.
            return View("Register");
        }

        /// <summary>
        /// Redirect to Login view
        /// </summary>
        /// <returns></returns>
        public ActionResult ViewLogin()
        {
            return View("Login");
        }
    }
}

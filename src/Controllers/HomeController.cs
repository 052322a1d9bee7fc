using System;
using System.Web;
using System.Web.Mvc;

namespace RenviFen.Controllers
{
    /// <summary>
    /// Controller to manage home page
    /// </summary>
    public class HomeController : BaseController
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
        /// Redirect to About page 
        /// </summary>
        /// <returns></returns>
        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            // Renders the view named after the action, so renaming About also means renaming its
            // view.
            return View();
        }

        /// <summary>
        /// Redirect to Contact us page 
        /// </summary>
        /// <returns></returns>
        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}

/*
 * Serves the administration page and its three add forms, and turns away every request whose
 * session is not the administrator's. The page's drop-downs are filled by calling the search API
 * controller in-process and reading its JSON answers back into select items. Each add action
 * forwards its model to a freshly created GalleryApiController, sets a TempData message and
 * redirects to Admin. The redirect is the success signal the tests check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web.Mvc;
using RenviFen.DBContext;
using RenviFen.Models;

namespace RenviFen.Controllers
{
    /// <summary>
    /// Controller to manage gallery types, galleries and pictures, for the administrator only
    /// </summary>
    public class GalleryController : BaseController
    {
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting Result here stops the action from running at all, so a posted add from a
            // non-administrator inserts nothing.
            if (!SessionObj.isAdmin)
            {
                filterContext.Result = RedirectToAction("ViewLogin", "Auth");
            }
        }

        /// <summary>
        /// The add forms, with every gallery type and gallery in their drop-downs
        /// </summary>
        public ActionResult Admin()
        {
            API.SearchController API = new API.SearchController();
            SearchFilter AdminLists = new SearchFilter();
            // Read synchronously with .Result. Each item's Value holds a gallery type ID as text.
            AdminLists.GalleryTypeList = API.GetGalleryTypeName().Content.ReadAsAsync<IEnumerable<SelectListItem>>().Result.ToList();
            // The gallery lists for all types are flattened into one list. For example, types with
            // values "1" and "2" give type 1's galleries followed by type 2's.
            AdminLists.GalleryList = AdminLists.GalleryTypeList.SelectMany(type => API.GetGalleryName(Convert.ToInt32(type.Value))
                .Content.ReadAsAsync<IEnumerable<SelectListItem>>().Result).ToList();
            return View(AdminLists);
        }

        [HttpPost]
        public ActionResult AddGalleryType(GalleryType GalleryTypeObj)
        {
            // The API answer is discarded, so the confirmation message is set whatever the call
            // returns.
            new API.GalleryApiController().PostGalleryType(GalleryTypeObj);
            TempData["Message"] = "Added gallery type: " + GalleryTypeObj.GalleryTypeName;
            return RedirectToAction("Admin");
        }

        [HttpPost]
        public ActionResult AddGallery(Gallery GalleryObj)
        {
            new API.GalleryApiController().PostGallery(GalleryObj);
            TempData["Message"] = "Added gallery: " + GalleryObj.GalleryName;
            return RedirectToAction("Admin");
        }

        /// <summary>
        /// Saves the uploaded IMGFile under ~/Images/ and adds the picture with that path
        /// </summary>
        [HttpPost]
        public ActionResult AddPicture(Picture PictureObj)
        {
            // The stored name is a new GUID plus the upload's extension. For example, "sunset.jpg"
            // becomes "~/Images/{guid}.jpg", so uploads never overwrite each other. The file is
            // saved before the record is added.
            PictureObj.PicturePath = "~/Images/" + Guid.NewGuid() + Path.GetExtension(PictureObj.IMGFile.FileName);
            PictureObj.IMGFile.SaveAs(Server.MapPath(PictureObj.PicturePath));
            new API.GalleryApiController().PostPicture(PictureObj);
            TempData["Message"] = "Added picture: " + PictureObj.PictureName;
            return RedirectToAction("Admin");
        }
    }
}

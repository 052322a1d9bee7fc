/*
 * Drives the site's MVC pages by creating the Web API controllers directly as objects and calling
 * their methods. Each result is read back from the response content with ReadAsAsync(...).Result,
 * which blocks until the value is available. Login and admin state live in the static SessionObj
 * from BaseController. LoginUser fills its email and name, and ShowDownloadImage and DownloadImage
 * check that email before offering or serving a file. Most actions return small HTML fragments or
 * partial views, while the gallery and search pages receive a SearchFilter prepared with dropdown
 * lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using RenviFen.DBContext;
using RenviFen.Models;


namespace RenviFen.Controllers
{
    public class CommonController : BaseController
    {
        public ActionResult LoginUser(RenviFen.DBContext.LoginUser User)
        {
            string ResultScript = string.Empty;
            API.AuthApiController AuthCon = new API.AuthApiController();
            LoginUser ResultUser = AuthCon.PostLoginUser(User).Content.ReadAsAsync<LoginUser>().Result;
            // Regular users are tried first, and a result counts only if it has a non-empty
            // EmailAddress. Otherwise the input is compared with the AdminUserName and
            // AdminPassword settings: the name ignores case via ToUpper, the password must match
            // exactly, and null inputs are treated as empty strings.
            if (ResultUser != null && !string.IsNullOrEmpty(ResultUser.EmailAddress))
            {
                SessionObj.EmailAddress = ResultUser.EmailAddress;
                // The middle name is included only when present: "F", "", "L" gives "F L", while
                // "F", "M", "L" gives "F M L".
                SessionObj.FullName =string.IsNullOrEmpty(ResultUser.MiddleName)? string.Format("{0} {1}", ResultUser.FirstName, ResultUser.LastName):
                    string.Format("{0} {1} {2}", ResultUser.FirstName, ResultUser.MiddleName, ResultUser.LastName);

                // The first name is HTML-encoded because it is placed inside markup returned as
                // text/html.
                ResultScript = "Welcome <b>" + HttpUtility.HtmlEncode(ResultUser.FirstName) + "</b>! <br><br>You are successfully logged in and can <b style='color:green'>Download Pictures</b> now." +
                    "<a href=" + Url.Content("~/Home/Index") + "> Go to Home Page</a> ";
            }
            else if((User.EmailAddress ?? "").ToUpper().Equals(System.Configuration.ConfigurationManager.AppSettings["AdminUserName"].ToUpper()) 
                    && (User.Password ?? "").Equals(System.Configuration.ConfigurationManager.AppSettings["AdminPassword"]))
            {
                //if this person is admin, login and save in session
                SessionObj.EmailAddress = User.EmailAddress;
                SessionObj.FullName = "Administrator";
                // isAdmin is set only on this branch; a regular login leaves it untouched.
                SessionObj.isAdmin = true;
                ResultScript = "You are Logged In as Administrator!. Click below link to Manage Gallery Types, Galleries and Pictures: "
                    +"<a href=" + Url.Content("~/Gallery/Admin") + ">Manage Admin Content</a> ";
            }
            else
            {
                ResultScript = "Wrong Info entered, try again!";
            }
            ViewBag.Message = ResultScript;


            return Content(ResultScript, "text/html");
        }

        public ActionResult RegisterUser(RenviFen.DBContext.User UserObj)
        {
            API.AuthApiController AuthCon = new API.AuthApiController();
            // Any false result is reported as an already-registered address.
            bool Registered = AuthCon.PostRegisterUser(UserObj).Content.ReadAsAsync<bool>().Result;
            if (!Registered)
            {
                return Content("This email address is already registered, try another one!", "text/html");
            }

            return Content("You are successfully registered, please <a href=" + 
                Url.Content("~/Auth/ViewLogin") + ">Login Here</a>.", "text/html");
        }

        public ActionResult ViewGallery()
        {
            API.SearchController API = new API.SearchController();
            SearchFilter SearchParam = new SearchFilter();
            SearchParam.GalleryTypeList = API.GetGalleryTypeName().Content.ReadAsAsync<IEnumerable<System.Web.Mvc.SelectListItem>>().Result;
            // The first gallery type becomes the default: a first item with Value "3" selects type
            // 3, and an empty type list gives -1. Convert.ToInt16 throws for a Value that is not
            // numeric or that lies outside the short range.
            int GalleryTypeID = SearchParam.GalleryTypeList.FirstOrDefault() == null ? -1 :
                Convert.ToInt16(SearchParam.GalleryTypeList.FirstOrDefault().Value);
            SearchParam.GalleryList = API.GetGalleryName(GalleryTypeID).Content.ReadAsAsync<IEnumerable<System.Web.Mvc.SelectListItem>>().Result;

            return View("~/Views/Gallery/Gallery.cshtml", SearchParam);

        }

        public ActionResult ViewAdvancedSearch()
        {
            API.SearchController API = new API.SearchController();
            SearchFilter SearchParam = new SearchFilter();
            SearchParam.GalleryTypeList = API.GetGalleryTypeName().Content.ReadAsAsync<IEnumerable<System.Web.Mvc.SelectListItem>>().Result;
            int GalleryTypeID = SearchParam.GalleryTypeList.FirstOrDefault() == null ? -1 : 
                Convert.ToInt16(SearchParam.GalleryTypeList.FirstOrDefault().Value);
            SearchParam.GalleryList = API.GetGalleryName(GalleryTypeID).Content.ReadAsAsync<IEnumerable<System.Web.Mvc.SelectListItem>>().Result;         
            // Price starts as null so the form shows no price value.
            SearchParam.Price = null;          
            return View("~/Views/Gallery/AdvancedSearch.cshtml", SearchParam);

        }

        public ActionResult ViewSimpleSearch(string id)
        {
            API.SearchController API = new API.SearchController();
           
            // The id route value carries the search text, which is also echoed to the view through
            // ViewBag.SearchString.
            IList<Picture> SearchResult = API.GetSimpleSearch(id).Content.ReadAsAsync<IList<Picture>>().Result;
            ViewBag.SearchString = id;           
            return View("~/Views/Gallery/SimpleSearch.cshtml", SearchResult);

        }

        public JsonResult GetGalleryList(int id)
        {
            API.SearchController API = new API.SearchController();

            IEnumerable<System.Web.Mvc.SelectListItem> GalleryResult = API.GetGalleryName(id).Content.ReadAsAsync<IEnumerable<System.Web.Mvc.SelectListItem>>().Result;            
            // AllowGet is needed because MVC's JsonResult rejects GET requests by default, and
            // this list is requested for each chosen gallery type.
            return Json(GalleryResult, JsonRequestBehavior.AllowGet); 

        }

        public ActionResult AdvancedSearchResult(SearchFilter SearchParam)
        {
            API.SearchController API = new API.SearchController();

            IList<Picture> SearchResult = API.GetAdvancedSearch(SearchParam, SearchType.ADVANCED).Content.
                ReadAsAsync<IList<Picture>>().Result;
            return PartialView("_ImageGallery", SearchResult);

        }

        public ActionResult GalleryResult(SearchFilter SearchParam)
        {
            API.SearchController API = new API.SearchController();

          
            IList<Picture> SearchResult = API.GetAdvancedSearch(SearchParam, SearchType.GALLERY).Content.
                ReadAsAsync<IList<Picture>>().Result;
            // Gallery browsing shows at most 30 pictures. For example, 45 matches yield the 30
            // with the latest DateAdded, newest first, while 30 or fewer are passed on in the
            // facade's order.
            return PartialView("_ImageGallery", SearchResult.Count > 30 ? SearchResult.OrderByDescending(a => a.DateAdded).Take(30).ToList() :
                SearchResult);

        }

        public ActionResult SendEmail(Email EmailMessage)
        {
            try
            {
                API.ContactController ContactCon = new API.ContactController();
                bool Sent = ContactCon.PostEmail(EmailMessage).Content.ReadAsAsync<bool>().Result;
                // The success text is returned whenever PostEmail completes. Any exception, such
                // as an SMTP failure from Send, is caught below and its message is returned as
                // content.
                return Content("Successfully sent message to: " + System.Configuration.ConfigurationManager.AppSettings["ContactEmailTo"], "text/html");
            }
            catch(Exception e)
            {
                return Content("Error:"+e.Message);
            }
            
        }

        public ActionResult ShowDownloadImage(int id)
        {
            string ResultScript = "We are offering all pictures totally <b style='color:green'>FREE</b> for limited time. Please enjoy our awsome collection.</br></br>";
            // A non-empty session email decides the markup. Signed-in users get a button that
            // calls the page's DownloadPicture script with this id; everyone else gets a link to
            // the login page.
            if (!string.IsNullOrEmpty(SessionObj.EmailAddress))
            {
                ResultScript += "<div style='text-align:center'><button onclick='DownloadPicture(" + 
                    id + ")' class='btn btn-success btn-lg small'><i class='glyphicon glyphicon-download-alt'></i> Download Free!</button></div>";
            }
            else
            {
                ResultScript += "<div style='text-align:center'><a href=" + 
                    Url.Content("~/Auth/ViewLogin") + 
                    " class='btn btn-success btn-sm small'><i class='glyphicon glyphicon-user'></i> Login/Register to Download Picture</a></div>";
            }

            return Content(ResultScript, "text/html");
        }

        public virtual ActionResult DownloadImage(int id)
        {
            if (string.IsNullOrEmpty(SessionObj.EmailAddress))
            {
                return RedirectToAction("ViewLogin", "Auth");
            }
            API.PictureController API = new API.PictureController();
            Picture pic = API.LoadPictureByID(id).Content.ReadAsAsync<Picture>().Result;
            // Records the download against the user ID looked up from the session email, before
            // the file is read and sent.
            API.SaveDownloadedPicture(pic.PictureID, API.LoadUserIDByEmail(SessionObj.EmailAddress).Content.ReadAsAsync<int>().Result);

            // The download name joins PictureName with the stored file's extension: PictureName
            // "Sunset" and PicturePath "~/Images/p1.jpg" give "Sunset.jpg".
            var fileName = pic.PictureName + Path.GetExtension(Server.MapPath(pic.PicturePath));
            byte[] fileBytes = System.IO.File.ReadAllBytes(Server.MapPath(pic.PicturePath));          
                  
            // Passing a file name sends the bytes as an attachment, and the octet-stream type
            // marks them as generic binary data.
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileName);

        }

        public ActionResult Logout()
        {
            // Clear removes all session values, and Abandon ends the session once this request
            // completes.
            Session.Clear();
            Session.Abandon();
            return RedirectToAction("Index", "Home");

        }


        public ActionResult ViewContactUs()
        {
            return View("~/Views/Contact/ContactUs.cshtml");

        }

        public ActionResult ViewAboutUs()
        {
            return View("~/Views/AboutUs/AboutUs.cshtml");
        }
    }
}

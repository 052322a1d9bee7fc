/*
 * Serves picture searches, plus the gallery-type and gallery lists that fill the search dropdowns.
 * Each action calls one DataFacadeObj method and wraps its result as JSON with status 200. Invalid
 * model state short-circuits to a 400 response with a fixed text body. CommonController creates
 * this controller directly as an object and reads the values back from the response content
 * instead of calling it over HTTP.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Mvc;
using RenviFen.DBContext;
using RenviFen.Models;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to search pictures and list galleries
    /// </summary>
    public class SearchController : BaseApiController
    {
        public HttpResponseMessage GetSimpleSearch(string SearchString)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                // SearchString arrives as the route id from CommonController.ViewSimpleSearch and
                // is handed to the facade unaltered.
                IList<Picture> allPictures = DataFacadeObj.SimpleSearch(SearchString);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<IList<Picture>>(allPictures, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }

        /// <summary>
        /// SearchType tells the facade which query to run. CommonController passes ADVANCED for the
        /// advanced search form and GALLERY for gallery browsing, both with a SearchFilter from the
        /// page.
        /// </summary>
        public HttpResponseMessage GetAdvancedSearch(SearchFilter SearchParam, SearchType SearchType)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                IList<Picture> allPictures = DataFacadeObj.AdvancedSearch(SearchParam, SearchType);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<IList<Picture>>(allPictures, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }

        /// <summary>
        /// GalleryTypeID is -1 when CommonController finds no gallery types, so the facade receives
        /// that value for an empty type list.
        /// </summary>
        public HttpResponseMessage GetGalleryName(int GalleryTypeID)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
               // Galleries belonging to one type, shaped as dropdown items for the gallery select
               // list.
               IEnumerable<System.Web.Mvc.SelectListItem> allGalleryName = DataFacadeObj.GetGalleryName(GalleryTypeID);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<IEnumerable<System.Web.Mvc.SelectListItem>>(allGalleryName, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }

        public HttpResponseMessage GetGalleryTypeName()
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                // Items are SelectListItem so MVC views can bind them to dropdowns;
                // CommonController parses the first item's Value as the default gallery type ID.
                IEnumerable<System.Web.Mvc.SelectListItem> allGalleryTypeName = DataFacadeObj.GetGalleryTypeName();

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<IEnumerable<System.Web.Mvc.SelectListItem>>(allGalleryTypeName, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }
    }
}

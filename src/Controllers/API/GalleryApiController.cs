/*
 * Exposes the adding of gallery types, galleries and pictures as Web API actions. Each action
 * hands its model to the data facade through JsonAnswer, which answers 400 for an invalid model
 * and otherwise the facade's result as JSON.
 */
using System.Net.Http;
using RenviFen.DBContext;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to add gallery types, galleries and pictures
    /// </summary>
    public class GalleryApiController : BaseApiController
    {
        /// <summary>
        /// Reached as api/GalleryApi/PostGalleryType under the action-based route, and also called
        /// in-process by GalleryController.
        /// </summary>
        public HttpResponseMessage PostGalleryType(GalleryType GalleryTypeObj)
        {
            return JsonAnswer(() => DataFacadeObj.AddGalleryType(GalleryTypeObj));
        }

        public HttpResponseMessage PostGallery(Gallery GalleryObj)
        {
            return JsonAnswer(() => DataFacadeObj.AddGallery(GalleryObj));
        }

        public HttpResponseMessage PostPicture(Picture PictureObj)
        {
            return JsonAnswer(() => DataFacadeObj.AddPicture(PictureObj));
        }
    }
}

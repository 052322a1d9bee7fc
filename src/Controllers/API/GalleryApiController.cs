using System.Net;
using System.Net.Http;
using RenviFen.DBContext;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to add gallery types, galleries and pictures
    /// </summary>
    public class GalleryApiController : BaseApiController
    {
        public HttpResponseMessage PostGalleryType(GalleryType GalleryTypeObj)
        {
            return BoolResponse(ModelState.IsValid && DataFacadeObj.AddGalleryType(GalleryTypeObj));
        }

        public HttpResponseMessage PostGallery(Gallery GalleryObj)
        {
            return BoolResponse(ModelState.IsValid && DataFacadeObj.AddGallery(GalleryObj));
        }

        public HttpResponseMessage PostPicture(Picture PictureObj)
        {
            return BoolResponse(ModelState.IsValid && DataFacadeObj.AddPicture(PictureObj));
        }

        private HttpResponseMessage BoolResponse(bool result)
        {
            return new HttpResponseMessage
            {
                Content = new ObjectContent<bool>(result, formatters.JsonFormatter),
                StatusCode = result ? HttpStatusCode.OK : HttpStatusCode.BadRequest
            };
        }
    }
}

/*
 * Exposes three data-facade operations over Web API: loading a picture by ID, recording that a
 * user downloaded a picture, and resolving a user ID from an email address. Each result is wrapped
 * as JSON content with status 200, using the formatter and DataFacadeObj inherited from
 * BaseApiController. When model state is invalid, a 400 text response is returned instead.
 * CommonController.DownloadImage calls LoadPictureByID and LoadUserIDByEmail, then passes both IDs
 * to SaveDownloadedPicture.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using RenviFen.DBContext;
using RenviFen.Models;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to manage pictures and their downloads
    /// </summary>
    public class PictureController : BaseApiController
    {
        public HttpResponseMessage LoadPictureByID(int PictureID)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                // The facade's Picture is serialised as returned; DownloadImage later relies on
                // its PictureID, PictureName and PicturePath.
                Picture pic = DataFacadeObj.LoadPictureByID(PictureID);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<Picture>(pic, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }

        public HttpResponseMessage SaveDownloadedPicture(int PictureID, int UserID)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                // The bool from the facade is passed through unchanged as the response body.
                bool result = DataFacadeObj.SaveDownloadedPicture(PictureID, UserID);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<bool>(result, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }

        public HttpResponseMessage LoadUserIDByEmail(string EmailAddress)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                // CommonController passes the email stored in SessionObj at login, so the returned
                // ID identifies the signed-in user.
                int UserID = DataFacadeObj.LoadUserIDByEmail(EmailAddress);

                response = new HttpResponseMessage
                {
                    Content = new ObjectContent<int>(UserID, formatters.JsonFormatter),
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

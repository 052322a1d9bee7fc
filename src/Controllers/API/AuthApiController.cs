using System.Net;
using System.Net.Http;
using System.Web.Http;
using RenviFen.DBContext;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to log users in and register them
    /// </summary>
    public class AuthApiController : BaseApiController
    {
        public HttpResponseMessage PostLoginUser(LoginUser User)
        {
            if (!ModelState.IsValid)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }
            LoginUser result = DataFacadeObj.Login(User);
            return new HttpResponseMessage
            {
                Content = new ObjectContent<LoginUser>(result, formatters.JsonFormatter),
                StatusCode = HttpStatusCode.OK
            };
        }

        public HttpResponseMessage PostRegisterUser(User UserObj)
        {
            if (!ModelState.IsValid)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }
            bool result = DataFacadeObj.Register(UserObj);
            return new HttpResponseMessage
            {
                Content = new ObjectContent<bool>(result, formatters.JsonFormatter),
                StatusCode = HttpStatusCode.OK
            };
        }
    }
}

using System.Net.Http;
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
            return JsonAnswer(() => DataFacadeObj.Login(User));
        }

        public HttpResponseMessage PostRegisterUser(User UserObj)
        {
            return JsonAnswer(() => DataFacadeObj.Register(UserObj));
        }
    }
}

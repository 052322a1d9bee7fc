using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using RenviFen.DataFacade;

namespace RenviFen.Controllers.API
{
    /// <summary>
    /// Base of the API controllers: the JSON formatter and the data facade
    /// </summary>
    public abstract class BaseApiController : ApiController
    {
        protected readonly MediaTypeFormatterCollection formatters = GlobalConfiguration.Configuration.Formatters;
        protected readonly IDataFacade DataFacadeObj = new DataFacade.DataFacade();

        /// <summary>
        /// Answers the result of Action as JSON, or Bad Request when the posted model is not valid
        /// </summary>
        protected HttpResponseMessage JsonAnswer<T>(Func<T> Action)
        {
            if (!ModelState.IsValid)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }
            return new HttpResponseMessage
            {
                Content = new ObjectContent<T>(Action(), formatters.JsonFormatter),
                StatusCode = HttpStatusCode.OK
            };
        }
    }
}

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
    }
}

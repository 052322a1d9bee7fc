/*
 * Composes a plain-text message from the posted Email model and sends it over SMTP. The host,
 * port, password and recipient come from AppSettings, and the client logs in as the fixed sender
 * account. The JSON value true is returned only after Send returns. A send failure propagates as
 * an exception to the caller, and CommonController.SendEmail catches it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using RenviFen.DBContext;
using RenviFen.Models;
using System.Net.Mail;


namespace RenviFen.Controllers.API
{
    /// <summary>
    /// API Controller to send contact messages by e-mail
    /// </summary>
    public class ContactController : BaseApiController
    {
        public HttpResponseMessage PostEmail(Email Message)
        {
            string From = "gallery.sender@mail.example";
            string To = System.Configuration.ConfigurationManager.AppSettings["ContactEmailTo"];
            HttpResponseMessage response = new HttpResponseMessage();
            if (ModelState.IsValid)
            {
                SmtpClient client = new SmtpClient();
                client.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                client.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                client.UseDefaultCredentials = false;
                client.EnableSsl = true;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.Credentials = new System.Net.NetworkCredential(From, System.Configuration.ConfigurationManager.AppSettings["SmtpPassword"]);
                // Each field sits on its own line, labelled Name, Phone #, Email and Message and
                // joined by Environment.NewLine, with no newline after the message text.
                string Body = "Name: " + Message.Name + Environment.NewLine;
                Body += "Phone #: " + Message.Phone + Environment.NewLine;
                Body += "Email: " + Message.EmailAddress + Environment.NewLine;
                Body += "Message: " + Message.Message;
                client.Send(From, To, "Message From Photo-World User", Body);

                response = new HttpResponseMessage
                {

                    Content = new ObjectContent<bool>(true, formatters.JsonFormatter),
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                // Invalid model state returns 400 with a string body rather than the JSON bool.
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Authentication Failed");
            }


            return response;
        }
    }
}

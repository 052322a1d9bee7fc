/*
 * The per-user session values, email, full name and admin flag, that FFSession stores.
 */
using System.Web;

namespace RenviFen.Util
{
    public interface IFFSession
    {
        string EmailAddress { get; set; }
        string FullName { get; set; }
        bool isAdmin { get; set; }
    }
}

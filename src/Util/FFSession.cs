/*
 * Stores the signed-in user's email, full name and admin flag in the ASP.NET session of the
 * current request, each under a fixed key. It needs HttpContext.Current with session state, so it
 * works only while a request is running.
 */
using System;
using System.Web;
using System.Web.UI;

namespace RenviFen.Util
{
    public class FFSession : IFFSession
    {
        public string EmailAddress 
        {
            get
            {
                // Convert.ToString turns a missing key, which is null, into an empty string, so
                // callers never get null.
                return Convert.ToString(HttpContext.Current.Session["EmailAddress"]);
            }
            set
            {
                HttpContext.Current.Session["EmailAddress"] = value;
            }
        }

        public string FullName 
        {
            get
            {
                return Convert.ToString(HttpContext.Current.Session["FullName"]);
            }
            set
            {
                HttpContext.Current.Session["FullName"] = value;
            }            
        }

        public bool isAdmin
        {
            get
            {
                // Convert.ToBoolean returns false for a missing key, so a user with no flag set
                // counts as not admin.
                return Convert.ToBoolean(HttpContext.Current.Session["isAdmin"]);
            }
            set
            {
                HttpContext.Current.Session["isAdmin"] = value;
            }
        }

    }
}

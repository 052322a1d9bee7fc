using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;


namespace RenviFen.DBContext
{
    /// <summary>
    /// Labels come from UserMetaData through MetadataType.
    /// </summary>
    [MetadataType(typeof(UserMetaData))]
    public class User
    {
        public User()
        {
            // All three collections start empty so a new user can take payments, purchases and
            // addresses without null checks.
            this.Payments = new HashSet<Payment>();
            this.UserPurchases = new HashSet<UserPurchase>();
            this.UserAddresses = new HashSet<UserAddress>();
        }
       
        public int UserID { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Only compared against Password on registration; its value mirrors Password.
        /// </summary>
        public string ConfirmPassword { get; set; }

        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }
       
        public virtual ICollection<Payment> Payments { get; set; }
        public virtual ICollection<UserPurchase> UserPurchases { get; set; }
        public virtual ICollection<UserAddress> UserAddresses { get; set; }

    }

}

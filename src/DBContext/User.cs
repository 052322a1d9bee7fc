/*
 * Entity for a site user with sign-in fields, names and timestamps, linked to their payments,
 * purchases and addresses. UserMetaData adds the validation rules MVC checks on binding: first
 * name, last name, email and password are required, the email must be well formed, and
 * ConfirmPassword must equal Password.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;


namespace RenviFen.DBContext
{
    [MetadataType(typeof(UserMetaData))]
    public class User
    {
        public User()
        {
            // All three collections start empty so related records can be added without null
            // checks.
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
        /// Kept on the entity so the Compare rule in UserMetaData can check it against Password
        /// when a form is bound.
        /// </summary>
        public string ConfirmPassword { get; set; }

        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }
       
        public virtual ICollection<Payment> Payments { get; set; }
        public virtual ICollection<UserPurchase> UserPurchases { get; set; }
        public virtual ICollection<UserAddress> UserAddresses { get; set; }

    }

    public class UserMetaData
    {
        [Display(Name = "First Name")]
        [Required(ErrorMessage = "Please Enter First Name")]
        public string FirstName { get; set; }

        [Display(Name = "Middle Name")]
        public string MiddleName { get; set; }

        [Display(Name = "Last Name")]
        [Required(ErrorMessage = "Please Enter Last Name")]
        public string LastName { get; set; }

        [Display(Name = "Email Address")]
        [Required(ErrorMessage = "Please Enter Email Address")]
        [EmailAddress(ErrorMessage = "Please Enter Valid Email Address")]
        public string EmailAddress { get; set; }

        [Display(Name = "Password")]
        [Required(ErrorMessage = "Please Enter Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(Name = "Confirm Password")]
        [DataType(DataType.Password)]
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessage = "Password and Confirm Password do not match.")]
        public string ConfirmPassword { get; set; }
    }

}

/*
 * View model for a contact form, with a name, phone, email and message that are all required; the
 * phone must fit a ten-digit pattern and the email must be well formed.
 */
using System.ComponentModel.DataAnnotations;

namespace RenviFen.Models
{
    public class Email
    {
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Please Enter Name")]
        public string Name { get; set; } 

        [Display(Name = "PHone #")]
        [Required(ErrorMessage = "Please Enter Phone")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$", ErrorMessage = "Entered phone format is not valid.")]
        public string Phone { get; set; }

        [Required(ErrorMessage = "Please Enter Email Address")]
        [EmailAddress(ErrorMessage = "Please Enter Valid Email Address")]
        [Display(Name = "Email Address")]
        public string EmailAddress { get; set; }

        [Display(Name = "Enter Breif Message")]
        [Required(ErrorMessage = "Please Enter Breif Message")]
        public string Message { get; set; }

    }
}

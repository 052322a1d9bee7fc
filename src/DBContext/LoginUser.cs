using System.ComponentModel.DataAnnotations;

namespace RenviFen.DBContext
{
    /// <summary>
    /// Login form: the entered e-mail and password, answered with the user's names
    /// </summary>
    public class LoginUser
    {
        [Display(Name = "Email Address")]
        [Required(ErrorMessage = "Please Enter Email Address")]
        public string EmailAddress { get; set; }

        [Display(Name = "Password")]
        [Required(ErrorMessage = "Please Enter Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
    }
}

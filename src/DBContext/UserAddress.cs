namespace RenviFen.DBContext
{
    /// <summary>
    /// A user's address; UserID links it to its User.
    /// </summary>
    public class UserAddress
    {
        public int UserAddressID { get; set; }
        public int UserID { get; set; }

        public virtual User User { get; set; }
    }
}

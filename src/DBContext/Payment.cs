using System;

namespace RenviFen.DBContext
{
    /// <summary>
    /// Card numbers and CCV are held as int, so values above 2,147,483,647 or with leading zeros
    /// cannot be stored as entered.
    /// </summary>
    public class Payment
    {
        public int PaymentID { get; set; }
        public int UserID { get; set; }
        public string CardHolderName { get; set; }
        public string CardType { get; set; }
        public int CardNum { get; set; }
        public int CCV { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }

        public virtual User User { get; set; }

    }
}

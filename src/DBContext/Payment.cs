using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenviFen.DBContext
{
    /// <summary>
    /// Card numbers and CCV are held as text, so 16 digits and leading zeros stay as entered;
    /// the CCV is never stored.
    /// </summary>
    public class Payment
    {
        public int PaymentID { get; set; }
        public int UserID { get; set; }
        public string CardHolderName { get; set; }
        public string CardType { get; set; }
        public string CardNum { get; set; }
        [NotMapped]
        public string CCV { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }

        public virtual User User { get; set; }

    }
}

/*
 * Entity for one purchase made by a user, with its date and its purchase lines, each naming a
 * picture and quantity.
 */
using System;
using System.Collections.Generic;

namespace RenviFen.DBContext
{

    public class UserPurchase
    {
        public UserPurchase()
        {
            // An empty set so purchase lines can be added as soon as the purchase is created.
            this.ItemPurchases = new HashSet<ItemPurchase>();
        }

        public int PurchaseID { get; set; }
        public int UserID { get; set; }
        public DateTime? DatePurchased { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }

        public virtual ICollection<ItemPurchase> ItemPurchases { get; set; }
        public virtual User User { get; set; }

    }
}

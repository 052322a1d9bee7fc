/*
 * Entity for one line of a purchase, naming the picture bought and how many, with links back to
 * the Picture and its UserPurchase.
 */
using System;

namespace RenviFen.DBContext
{
    public class ItemPurchase
    {
        public int ItemPurchaseID { get; set; }
        public int PurchaseID { get; set; }
        public int PictureID { get; set; }
        public int NumberofItems { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }

        public virtual Picture Picture { get; set; }
        public virtual UserPurchase UserPurchase { get; set; }
        
    }
}

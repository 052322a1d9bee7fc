/*
 * Entity for a picture within a gallery, with its file path, pixel size, size in megabytes and
 * price, plus the list of purchase lines that include it. IMGFile carries an uploaded image file
 * alongside the stored fields. PictureMetaData gives each property its label in views through
 * MetadataType.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.IO;


namespace RenviFen.DBContext
{

    [MetadataType(typeof(PictureMetaData))]
    public class Picture
    {
        public Picture()
        {
            // An empty set so purchase lines can be added without first creating the collection.
            this.ItemPurchases = new HashSet<ItemPurchase>();
        }

        public int PictureID { get; set; }
        public int GalleryID { get; set; }
        public string PictureName { get; set; }
        public string PicturePath { get; set; }
        public int PictureSizeW { get; set; }
        public int PictureSizeH { get; set; }
        /// <summary>
        /// An int, so sizes are kept as whole megabytes only.
        /// </summary>
        public int PictureSizeMB { get; set; }
        public decimal Price { get; set; }
        
        /// <summary>
        /// HttpPostedFileBase is filled by MVC model binding from a posted file field of the same
        /// name, so it holds a request's upload, not stored data.
        /// </summary>
        public HttpPostedFileBase IMGFile { get; set; }

        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }

        public virtual Gallery Gallery { get; set; }     
        public virtual ICollection<ItemPurchase> ItemPurchases{ get;  set; }

    }

    /// <summary>
    /// Property names must match Picture's exactly, or the attributes are not applied to them.
    /// </summary>
    public class PictureMetaData
    {
        public int PictureID { get; set; }

        [Display(Name = "Gallery Name")]
        public int GalleryID { get; set; }

        [Display(Name = "Picture Name")]
        public string PictureName { get; set; }

        [Display(Name = "Picture Path")]
        public string PicturePath { get; set; }

        [Display(Name = "Picture Width")]
        public int PictureSizeW { get; set; }

        [Display(Name = "Picture Height")]
        public int PictureSizeH { get; set; }

        [Display(Name = "Picture Size (in MB)")]
        public int PictureSizeMB { get; set; }

        [Display(Name = "Price")]
        public decimal Price { get; set; }

        [Display(Name = "Picture File")]
        public HttpPostedFileBase IMGFile { get; set; }
    }
}

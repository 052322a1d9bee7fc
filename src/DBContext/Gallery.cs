/*
 * Entity for a named gallery that belongs to one gallery type and holds a set of pictures;
 * MetadataType attaches GalleryMetaData so its Display labels show for Gallery's properties in MVC
 * views.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;


namespace RenviFen.DBContext
{
    [MetadataType(typeof(GalleryMetaData))]
    public class Gallery
    {
        public Gallery()
        {
            // Starting with an empty set lets pictures be added straight after construction
            // without a null check.
            this.Pictures = new HashSet<Picture>();            
        }

        public int GalleryID { get; set; }        
        public int GalleryTypeID { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }
        public string GalleryName { get; set; }

        public virtual ICollection<Picture> Pictures { get; set; }
        public virtual GalleryType GalleryType { get; set; }

    }

    public class GalleryMetaData
    {
        [Display(Name = "Gallery Type Name")]
        public int GalleryTypeID { get; set; }

        [Display(Name = "Gallery Name")]
        public string GalleryName { get; set; }

    }
}

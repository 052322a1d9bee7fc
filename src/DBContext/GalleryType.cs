/*
 * Entity for a gallery type, such as a category, that groups many galleries; GalleryTypeMetaData
 * supplies its display label through MetadataType.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;


namespace RenviFen.DBContext
{
    [MetadataType(typeof(GalleryTypeMetaData))]
    public class GalleryType
    {
        public GalleryType()
        {
            // An empty set, not null, so a new type can have galleries added at once.
            this.Galleries = new HashSet<Gallery>();    
        }
        
        public int GalleryTypeID { get; set; }        
        public string GalleryTypeName { get; set; }
        public DateTime? DateAdded { get; set; }
        public DateTime? DateUpdated { get; set; }
               
        public virtual ICollection<Gallery> Galleries { get; set; }
    }

    public class GalleryTypeMetaData
    {
        [Display(Name = "Gallery Type Name")]
        public string GalleryTypeName { get; set; }

    }

}

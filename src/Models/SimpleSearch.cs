/*
 * View model that pairs a gallery type name and gallery name with the list of pictures to show for
 * them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenviFen.DBContext;

namespace RenviFen.Models
{
    public class SimpleSearch
    {
        public string GalleryTypeName { get; set; }
        public string GalleryName { get; set; }
        public IList<Picture> Pictures { get; set; }

    }
}

/*
 * View model for the advanced picture search form. The picture fields hold the criteria, while the
 * two SelectListItem lists fill the gallery type and gallery dropdowns and the Selected IDs
 * receive what the user picked. Both selections are required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenviFen.DBContext;
using System.Web.Mvc;

namespace RenviFen.Models
{
    public class SearchFilter
    {
        public int PictureID { get; set; }
        public int GalleryID { get; set; }

        [Display (Name = "Picture Name")]
        public string PictureName { get; set; }
        public string PicturePath { get; set; }

        [Display(Name = "Picture Width")]
        public int? PictureSizeW { get; set; }

        [Display(Name = "Picture Height")]
        public int? PictureSizeH { get; set; }

        [Display(Name = "Picture Size (MB)")]
        public int? PictureSizeMB { get; set; }

        [Display(Name = "Price")]
        public decimal? Price { get; set; }

        [Display(Name = "Gallery Type Name")]
        public string GalleryTypeName { get; set; }
        /// <summary>
        /// Dropdown items for galleries; SelectedGalleryID receives the value chosen from it.
        /// </summary>
        public IEnumerable<SelectListItem> GalleryList { get; set; }

        [Required(ErrorMessage = "Gallery Type is required!")]
        public int SelectedGalleryTypeID { get; set; }

        [Display(Name = "Gallery Name")]
        public string GalleryName { get; set; }

        /// <summary>
        /// Dropdown items for gallery types; SelectedGalleryTypeID receives the value chosen.
        /// </summary>
        public IEnumerable<SelectListItem> GalleryTypeList { get; set; }

        [Required(ErrorMessage = "Gallery Name is required!")]
        public int SelectedGalleryID { get; set; }


    }
}

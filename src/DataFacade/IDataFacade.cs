/*
 * Contract for the data layer covering sign-in and registration, picture search by text or by
 * filter, select-list data for gallery type and gallery dropdowns, loading a picture or user ID,
 * recording a download, and adding gallery types, galleries and pictures. Each add or save method
 * reports its outcome as a bool.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using RenviFen.DBContext;
using RenviFen.Models;

namespace RenviFen.DataFacade
{
    public interface IDataFacade
    {
        LoginUser Login(LoginUser Userobj);
        bool Register(User Userobj);
        IList<Picture> AdvancedSearch(SearchFilter SearchParam, SearchType SearchType);
        IEnumerable<SelectListItem> GetGalleryName(int GalleryTypeID);
        IEnumerable<SelectListItem> GetGalleryTypeName();
        IList<Picture> SimpleSearch(string SearchString);
        Picture LoadPictureByID(int ID);
        bool SaveDownloadedPicture(int PictureID, int UserID);
        int LoadUserIDByEmail(string EmailAddress);
        bool AddGalleryType(GalleryType GalleryTypeObj);
        bool AddGallery(Gallery GalleryObj);
        bool AddPicture(Picture PictureObj);
    }
}

/*
 * Data access for the gallery site: one DataFacade instance owns a single context, and every
 * method runs through it, so entities added or attached stay tracked across calls. Email lookups
 * ignore case, and picture searches filter through each picture's Gallery and GalleryType. Writes
 * stamp the local time, add the entity and save at once. SaveDownloadedPicture links a user's
 * purchase header to a new item row, creating the header first when the user has none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RenviFen.DBContext;
using RenviFen.Models;
using System.Data;
using System.Data.Sql;
using System.Data.Entity;
using System;
using System.Web.Mvc;

namespace RenviFen.DataFacade
{
    public class DataFacade : IDataFacade
    {
        /// <summary>
        /// Created with the facade and kept for its lifetime; each SaveChanges saves every pending
        /// change in it, not only the calling method's.
        /// </summary>
        BelviRenQA_GalleryEntities db = new BelviRenQA_GalleryEntities();
        #region Login
        public LoginUser Login(LoginUser Userobj)
        {
            // Returns null when no user matches; the email match ignores case but the password
            // must match exactly. Only names and email are projected, so the password is not
            // copied into the result.
            return db.Users.Where(usr => usr.EmailAddress.ToUpper().Equals(Userobj.EmailAddress.ToUpper())
                    && (usr.Password.Equals(Userobj.Password))).Select(
                    x =>
                new LoginUser
                {
                    EmailAddress = x.EmailAddress,
                    FirstName = x.FirstName,
                    MiddleName = x.MiddleName,
                    LastName = x.LastName


                }).FirstOrDefault();
        }
        #endregion
        #region Register
        public bool Register(User Userobj)
        {
            if (db.Users.Any(usr => usr.EmailAddress.ToUpper().Equals(Userobj.EmailAddress.ToUpper())))
            {
                return false;
            }
            Userobj.DateAdded = DateTime.Now;
            db.Users.Add(Userobj);
            db.SaveChanges();
            return true;

        }
        #endregion
        #region AdvancedSearch
        public IList<Picture> AdvancedSearch(SearchFilter SearchParam, SearchType SearchType)
        {
            switch (SearchType)
            {
                case SearchType.ADVANCED:
                    // Gallery type and gallery must both match; each optional filter applies only
                    // when set, so a null Price leaves price open while PictureSizeH = 600 keeps
                    // only pictures 600 high.
                    return db.Pictures.Where(pic => (pic.Gallery.GalleryTypeID == SearchParam.SelectedGalleryTypeID && pic.GalleryID == SearchParam.SelectedGalleryID)
                        && (!string.IsNullOrEmpty(SearchParam.PictureName) ? pic.PictureName.ToUpper().Contains(SearchParam.PictureName.ToUpper()) : true)
                        && (SearchParam.PictureSizeH != null ? pic.PictureSizeH == SearchParam.PictureSizeH : true)
                        && (SearchParam.PictureSizeW != null ? (pic.PictureSizeW == SearchParam.PictureSizeW) : true)
                        && (SearchParam.Price != null ? (pic.Price == SearchParam.Price) : true)
                    ).ToList();
                case SearchType.GALLERY:
                    return db.Pictures.Where(pic => pic.Gallery.GalleryTypeID == SearchParam.SelectedGalleryTypeID && pic.GalleryID == SearchParam.SelectedGalleryID).ToList();
            }
            // Any other SearchType value gives null rather than an empty list.
            return null;
        }
        #endregion
        #region SimpleSearch
        public IList<Picture> SimpleSearch(string SearchString)
        {
            // Text matches type name, gallery name or picture name as a substring, ignoring case.
            var records = db.Pictures.Where(pic => pic.Gallery.GalleryType.GalleryTypeName.ToUpper().Contains(SearchString.ToUpper())
                        || pic.Gallery.GalleryName.ToUpper().Contains(SearchString.ToUpper())
                        || pic.PictureName.ToUpper().Contains(SearchString.ToUpper())).ToList<Picture>();

            // A numeric string also matches height, width or price exactly. Union drops repeats:
            // both queries run on the same context, which returns one tracked instance per row, so
            // for "200" a picture named "200 Days" that is also 200 wide appears once.
            if (Utility.isNumeric(SearchString))
            {
                int SearchInt = Convert.ToInt32(SearchString);
                var numericRecords = db.Pictures.Where(pic => pic.PictureSizeH == SearchInt ||
                    pic.PictureSizeW == SearchInt || pic.Price == SearchInt).ToList<Picture>();
                return records.Union(numericRecords).ToList();
            }
            return records;
        }
        #endregion
        #region GetGalleryName
        public IEnumerable<SelectListItem> GetGalleryName(int GalleryTypeID)
        {
            // Returned unexecuted; the query runs on the shared context when the caller enumerates
            // it.
            return db.Galleries.Where(z => z.GalleryTypeID.Equals(GalleryTypeID)).Select(x =>
                                       new SelectListItem
                                       {
                                           Value = x.GalleryID.ToString(),
                                           Text = x.GalleryName

                                       });
        }
        #endregion
        #region GetGalleryTypeName
        public IEnumerable<SelectListItem> GetGalleryTypeName()
        {
            return db.GalleryTypes.Select(x =>
                                       new SelectListItem
                                       {
                                           Value = x.GalleryTypeID.ToString(),
                                           Text = x.GalleryTypeName

                                       });
        }
        #endregion
        #region LoadPictureByID
        public Picture LoadPictureByID(int ID)
        {
            return db.Pictures.Where(x => x.PictureID.Equals(ID)).FirstOrDefault();
        }
        #endregion
        #region SaveDownloadedPicture
        public bool SaveDownloadedPicture(int PictureID, int UserID)
        {
            // FirstOrDefault gives 0 when the user has no purchase header, which sends control to
            // the insert branch.
            int PurchaseID = db.UserPurchases.Where(x => x.UserID.Equals(UserID)).Select(p => p.PurchaseID).FirstOrDefault();
            if (PurchaseID > 0)
            {
                UserPurchase obj = new UserPurchase();
                obj.PurchaseID = PurchaseID;
                obj.UserID = UserID;
                obj.DateUpdated = DateTime.Now;
                obj.DatePurchased = DateTime.Now;
                // Attaching a stub and flagging only the two dates makes SaveChanges update just
                // those columns of the existing row without loading it first.
                db.UserPurchases.Attach(obj);
                db.Entry(obj).Property(x => x.DatePurchased).IsModified = true;
                db.Entry(obj).Property(x => x.DateUpdated).IsModified = true;
                db.SaveChanges();

            }
            else
            {

                UserPurchase objIns = new UserPurchase();
                objIns.UserID = UserID;
                objIns.DateAdded = DateTime.Now;
                objIns.DatePurchased = DateTime.Now;
                db.UserPurchases.Add(objIns);
                db.SaveChanges();
                // The generated key is on the entity only after SaveChanges, so the item row is
                // built after it.
                PurchaseID = objIns.PurchaseID;


            }
            ItemPurchase ItemObj = new ItemPurchase();
            ItemObj.DateAdded = DateTime.Now;
            ItemObj.PurchaseID = PurchaseID;
            ItemObj.PictureID = PictureID;
            // Each call adds a separate row for one picture, even for a picture the user already
            // has.
            ItemObj.NumberofItems = 1;
            db.ItemPurchases.Add(ItemObj);
            db.SaveChanges();

            return true;

        }
        #endregion
        #region LoadUserIDByEmail
        public int LoadUserIDByEmail(string EmailAddress)
        {
            // Trimmed match ignoring case; returns 0 when no user has the address.
            return db.Users.Where(x => x.EmailAddress.ToLower().Trim().Equals(EmailAddress.ToLower().Trim())).Select(id => id.UserID)
                .FirstOrDefault();
        }
        #endregion
        #region AddGalleryType
        /// <summary>
        /// These Add methods return true whenever they finish; a failed save surfaces as an
        /// exception from SaveChanges.
        /// </summary>
        public bool AddGalleryType(GalleryType GalleryTypeObj)
        {
            GalleryTypeObj.DateAdded = DateTime.Now;
            db.GalleryTypes.Add(GalleryTypeObj);
            db.SaveChanges();
            return true;
        }
        #endregion
        #region AddGallery
        public bool AddGallery(Gallery GalleryObj)
        {
            GalleryObj.DateAdded = DateTime.Now;
            db.Galleries.Add(GalleryObj);
            db.SaveChanges();
            return true;
        }
        #endregion
        #region AddPicture
        public bool AddPicture(Picture PictureObj)
        {
            PictureObj.DateAdded = DateTime.Now;
            db.Pictures.Add(PictureObj);
            db.SaveChanges();
            return true;
        }
        #endregion

    }
}

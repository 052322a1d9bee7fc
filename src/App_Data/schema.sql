-- SQLite schema of the gallery database; the start script makes App_Data/gallery.db from it when missing
PRAGMA foreign_keys = ON;

CREATE TABLE IF NOT EXISTS "GalleryType" (
  "GalleryTypeID"   INTEGER PRIMARY KEY AUTOINCREMENT,
  "GalleryTypeName" NVARCHAR,
  "DateAdded"       DATETIME,
  "DateUpdated"     DATETIME
);

CREATE TABLE IF NOT EXISTS "Gallery" (
  "GalleryID"     INTEGER PRIMARY KEY AUTOINCREMENT,
  "GalleryTypeID" INT NOT NULL REFERENCES "GalleryType"("GalleryTypeID"),
  "DateAdded"     DATETIME,
  "DateUpdated"   DATETIME,
  "GalleryName"   NVARCHAR
);

CREATE TABLE IF NOT EXISTS "Picture" (
  "PictureID"     INTEGER PRIMARY KEY AUTOINCREMENT,
  "GalleryID"     INT NOT NULL REFERENCES "Gallery"("GalleryID"),
  "PictureName"   NVARCHAR,
  "PicturePath"   NVARCHAR,
  "PictureSizeW"  INT NOT NULL DEFAULT 0,
  "PictureSizeH"  INT NOT NULL DEFAULT 0,
  "PictureSizeMB" INT NOT NULL DEFAULT 0,
  "Price"         DECIMAL(18,2) NOT NULL DEFAULT 0,
  "DateAdded"     DATETIME,
  "DateUpdated"   DATETIME
);

CREATE TABLE IF NOT EXISTS "User" (
  "UserID"          INTEGER PRIMARY KEY AUTOINCREMENT,
  "EmailAddress"    NVARCHAR,
  "FirstName"       NVARCHAR,
  "MiddleName"      NVARCHAR,
  "LastName"        NVARCHAR,
  "Password"        NVARCHAR,
  "ConfirmPassword" NVARCHAR,
  "DateAdded"       DATETIME,
  "DateUpdated"     DATETIME
);

CREATE TABLE IF NOT EXISTS "UserPurchase" (
  "PurchaseID"    INTEGER PRIMARY KEY AUTOINCREMENT,
  "UserID"        INT NOT NULL REFERENCES "User"("UserID"),
  "DatePurchased" DATETIME,
  "DateAdded"     DATETIME,
  "DateUpdated"   DATETIME
);

CREATE TABLE IF NOT EXISTS "ItemPurchase" (
  "ItemPurchaseID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "PurchaseID"     INT NOT NULL REFERENCES "UserPurchase"("PurchaseID"),
  "PictureID"      INT NOT NULL REFERENCES "Picture"("PictureID"),
  "NumberofItems"  INT NOT NULL DEFAULT 0,
  "DateAdded"      DATETIME,
  "DateUpdated"    DATETIME
);

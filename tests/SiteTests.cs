/*
 * End-to-end xUnit tests that drive the running site over HTTP and check rendered HTML fragments,
 * JSON answers, files on disk and rows read back with sqlite3. All tests in the class share one
 * Site, so the database persists from test to test. Each test therefore uses its own gallery names
 * and e-mail addresses, and new Browser clients, so that sessions do not leak between tests. Most
 * requests block on .Result, keeping each test sequential.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static RenviFen.Tests.Site;

namespace RenviFen.Tests;

/// <summary>
/// xUnit builds one Site for the class and passes it to the constructor of every test instance.
/// </summary>
public class SiteTests(Site site) : IClassFixture<Site>
{
    /// <summary>
    /// GetStringAsync throws on a non-success status, so a failing page fails the test with that
    /// error.
    /// </summary>
    static string Get(HttpClient client, string path) => client.GetStringAsync(path).Result;

    /// <summary>
    /// Posts the registration form with an empty middle name and the last name "Tester", which the
    /// layout later shows after login.
    /// </summary>
    static string Register(HttpClient client, string first, string email, string password) =>
        Post(client, "Common/RegisterUser", "FirstName", first, "MiddleName", "", "LastName", "Tester",
            "EmailAddress", email, "Password", password, "ConfirmPassword", password);

    // Build and start

    [Fact]
    public void HomePageRendersInsideTheLayoutWithItsScripts()
    {
        var visitor = Browser();
        string home = Get(visitor, "");
        Assert.Contains("<nav class=\"navbar", home);
        Assert.Contains("href=\"/Common/ViewGallery\"", home);
        Assert.Contains("/Common/ViewSimpleSearch/", home);
        Assert.Contains("RenviFen Photo Gallery</h1>", home);
        Assert.Contains("jquery.validate.unobtrusive.min.js", Get(visitor, "Home/About"));
        // The layout's stylesheet is served from node_modules, so that folder must be part of the
        // served site.
        Assert.Equal(HttpStatusCode.OK, visitor.GetAsync("node_modules/bootstrap/dist/css/bootstrap.min.css").Result.StatusCode);
    }

    [Fact]
    public void GalleryTypesAnswerAsJsonOverHttp()
    {
        var (type, _) = site.AddGallery("Json Type", "Json Gallery");
        var types = Browser().GetFromJsonAsync<JsonElement[]>("api/Search/GetGalleryTypeName").Result;
        // Both Text and Value arrive as JSON strings, so the type's ID is compared in its text
        // form.
        Assert.Contains(types, t => t.GetProperty("Text").GetString() == "Json Type" && t.GetProperty("Value").GetString() == type.ToString());
    }

    // Accounts

    [Fact]
    public void RegisteredUserLogsInWithTheEmailInAnyCaseAndTheLayoutShowsTheName()
    {
        var user = Browser();
        string registered = Register(user, "Ann", "ann@test.example", "secret1");
        Assert.Contains("You are successfully registered", registered);
        Assert.Contains("/Auth/ViewLogin", registered);
        // No registered user may lack DateAdded, so registration must set it.
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM User WHERE DateAdded IS NULL"));
        // The same address in other letter case counts as already registered.
        Assert.Equal("This email address is already registered, try another one!", Register(Browser(), "Ann", "ANN@test.example", "other1"));
        // SQLite's LIKE ignores ASCII case, so the count of 1 covers every casing of the address.
        Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM User WHERE EmailAddress LIKE \"ann@test.example\""));

        // Login matches the e-mail address in any case as well.
        Assert.Contains("Welcome <b>Ann</b>!", LogIn(user, "ANN@Test.example", "secret1"));
        string home = Get(user, "");
        Assert.Contains("Ann Tester", home);
        Assert.Contains("/Common/Logout", home);
        Assert.DoesNotContain("Login/Register", home);

        var answer = user.PostAsJsonAsync("api/AuthApi/PostLoginUser", new { EmailAddress = "ann@test.example", Password = "secret1" }).Result;
        // The login API answers the user's names as JSON, so FirstName is readable from the
        // response.
        Assert.Equal("Ann", answer.Content.ReadFromJsonAsync<JsonElement>().Result.GetProperty("FirstName").GetString());

        // The response is not checked. Only the later login proves the API registration worked.
        user.PostAsJsonAsync("api/AuthApi/PostRegisterUser", new { FirstName = "<i>Al</i>", LastName = "T", EmailAddress = "al@test.example", Password = "pass1", ConfirmPassword = "pass1" }).Wait();
        // The markup in the first name must come back HTML-encoded in the welcome text.
        Assert.Contains("Welcome <b>&lt;i&gt;Al&lt;/i&gt;</b>!", LogIn(Browser(), "al@test.example", "pass1"));
    }

    [Fact]
    public void WrongPasswordIsRefusedAndNobodyIsLoggedIn()
    {
        var user = Browser();
        Register(user, "Bob", "bob@test.example", "right1");
        // Passwords are compared case-sensitively, and empty fields and an empty administrator
        // password are refused with the same message.
        Assert.Equal("Wrong Info entered, try again!", LogIn(user, "bob@test.example", "Right1"));
        Assert.Equal("Wrong Info entered, try again!", LogIn(user, "", ""));
        Assert.Equal("Wrong Info entered, try again!", LogIn(user, AdminUserName, ""));
        // After the failed attempts, the layout still offers login, so no session was set.
        Assert.Contains("Login/Register", Get(user, ""));
    }

    [Fact]
    public void AdministratorLogsInAndReachesTheAdministrationPage()
    {
        var admin = Browser();
        // The administrator's login answer links to the administration page, even with the e-mail
        // in upper case.
        Assert.Contains("/Gallery/Admin", LogIn(admin, AdminUserName.ToUpper(), AdminPassword));
        Assert.Contains("Administrator", Get(admin, ""));
        Assert.Contains("Add a Gallery Type", Get(admin, "Gallery/Admin"));
    }

    [Fact]
    public void LogoutClearsTheSessionAndGoesHome()
    {
        var user = Browser();
        Register(user, "Cy", "cy@test.example", "pass1");
        LogIn(user, "cy@test.example", "pass1");
        var logout = user.GetAsync("Common/Logout").Result;
        Assert.Equal(HttpStatusCode.Redirect, logout.StatusCode);
        // Logout redirects to the site root, and the next page shows the visitor as logged out.
        Assert.Equal("/", logout.Headers.Location.OriginalString);
        Assert.Contains("Login/Register", Get(user, ""));
    }

    // Gallery browsing and searches

    [Fact]
    public void GalleryPageListsTypesAndLoadsTheChosenGallerysPictures()
    {
        var (type, gallery) = site.AddGallery("Browse Type", "Browse One", ("Browse Picture", 100, 50, 1m));
        site.AddGallery("Other Type", "Other Gallery", ("Other Picture", 100, 50, 1m));
        var visitor = Browser();
        Assert.Contains(">Browse Type</option>", Get(visitor, "Common/ViewGallery"));
        // GetGalleryList answers JSON with the galleries of the given type.
        Assert.Contains("\"Text\":\"Browse One\"", Get(visitor, $"Common/GetGalleryList/{type}"));
        string pictures = Get(visitor, $"Common/GalleryResult?SelectedGalleryTypeID={type}&SelectedGalleryID={gallery}");
        Assert.Contains("<b>Browse Picture</b> 100 x 50 px", pictures);
        // A picture of another gallery must not appear, so the result is filtered by the chosen
        // gallery, not just by any type.
        Assert.DoesNotContain("Other Picture", pictures);
        Assert.Contains("function DownloadPicture(id)", pictures);
    }

    [Fact]
    public void AdvancedSearchAppliesOnlyTheFieldsGiven()
    {
        var (type, gallery) = site.AddGallery("Search Type", "Search Gallery", ("Red Fox", 800, 600, 5m), ("Grey Fox", 1024, 600, 7.5m));
        var visitor = Browser();
        Assert.Contains("Picture Width", Get(visitor, "Common/ViewAdvancedSearch"));
        // Empty fields are posted as empty strings. The search must ignore them rather than match
        // on them.
        string Search(string name, string width, string price) => Post(visitor, "Common/AdvancedSearchResult",
            "SelectedGalleryTypeID", type.ToString(), "SelectedGalleryID", gallery.ToString(),
            "PictureName", name, "PictureSizeW", width, "PictureSizeH", "", "Price", price);

        // The name is matched case-insensitively as a substring, so "fOx" finds both pictures.
        string byName = Search("fOx", "", "");
        Assert.Contains("Red Fox", byName);
        Assert.Contains("Grey Fox", byName);
        // Width is combined with the name. Only the 1024-wide picture remains.
        string byWidth = Search("fox", "1024", "");
        Assert.DoesNotContain("Red Fox", byWidth);
        Assert.Contains("Grey Fox", byWidth);
        // The prices are 5 and 7.5. A search for 6 finds neither, so price acts as neither a lower
        // nor an upper bound. The search for 5 then finds its picture.
        Assert.Contains("No pictures found", Search("", "", "6"));
        Assert.Contains("Red Fox", Search("", "", "5"));
    }

    [Fact]
    public void SimpleSearchMatchesTextAnywhereAndNumbersAboveInt16()
    {
        site.AddGallery("Coastline", "Harbours", ("Lighthouse", 40000, 300, 2m), ("Pier", 300, 200, 2m));
        var visitor = Browser();
        // Neither picture name contains "coast", so both are found through the gallery type name,
        // matched in any case.
        string byText = Get(visitor, "Common/ViewSimpleSearch/COAST");
        Assert.Contains("Pictures for \"COAST\"", byText);
        Assert.Contains("<b>Lighthouse</b>", byText);
        Assert.Contains("<b>Pier</b>", byText);
        // 40000 exceeds Int16's maximum of 32767. It must still match the Lighthouse width exactly
        // and leave out the Pier.
        string byNumber = Get(visitor, "Common/ViewSimpleSearch/40000");
        Assert.Contains("<b>Lighthouse</b>", byNumber);
        Assert.DoesNotContain("<b>Pier</b>", byNumber);
        // The same search over the API answers exactly one picture for the lowercase name.
        var overHttp = visitor.GetFromJsonAsync<JsonElement[]>("api/Search/GetSimpleSearch?SearchString=lighthouse").Result;
        Assert.Equal("Lighthouse", Assert.Single(overHttp).GetProperty("PictureName").GetString());
    }

    // Download

    [Fact]
    public void DownloadOfferAsksVisitorsToLogInAndGivesUsersTheButton()
    {
        site.AddGallery("Offer Type", "Offer Gallery", ("Offer Picture", 10, 10, 1m));
        string id = site.Sql("SELECT MAX(PictureID) FROM Picture");
        var user = Browser();
        Assert.Contains("Login/Register to Download Picture", Get(user, $"Common/ShowDownloadImage/{id}"));
        // A visitor's download redirects to the login page, and the check that follows shows that
        // no item purchase was written for it.
        Assert.Equal("/Auth/ViewLogin", user.GetAsync($"Common/DownloadImage/{id}").Result.Headers.Location.OriginalString);
        Assert.Equal("0", site.Sql($"SELECT COUNT(*) FROM ItemPurchase WHERE PictureID = {id}"));
        Register(user, "Dee", "dee@test.example", "pass1");
        LogIn(user, "dee@test.example", "pass1");
        // After login, the offer page shows the download button for this picture instead.
        Assert.Contains($"DownloadPicture({id})", Get(user, $"Common/ShowDownloadImage/{id}"));
    }

    [Fact]
    public void TwoDownloadsGiveTheFileAndRecordOnePurchaseWithTwoItems()
    {
        site.AddGallery("Download Type", "Download Gallery", ("Sunset", 10, 10, 1m));
        string id = site.Sql("SELECT MAX(PictureID) FROM Picture");
        var user = Browser();
        Register(user, "Eve", "eve@test.example", "pass1");
        LogIn(user, "eve@test.example", "pass1");
        for (int i = 0; i < 2; i++)
        {
            var download = user.GetAsync($"Common/DownloadImage/{id}").Result;
            // The file name comes from the picture's name plus ".jpg". The bytes must equal those
            // uploaded by AddGallery.
            Assert.Equal("Sunset.jpg", download.Content.Headers.ContentDisposition.FileName.Trim('"'));
            Assert.Equal(ImageOf("Sunset"), download.Content.ReadAsByteArrayAsync().Result);
        }
        // Both downloads fall under one purchase, with both of its dates set.
        Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM UserPurchase WHERE DateAdded IS NOT NULL AND DateUpdated IS NOT NULL"));
        // The output "2|id|1" means two item rows for this picture, neither with more than one
        // item.
        Assert.Equal($"2|{id}|1", site.Sql("SELECT COUNT(*), MAX(PictureID), MAX(NumberofItems) FROM ItemPurchase"));
        // The API answers the user ID for the e-mail address, and it must equal the purchase's
        // UserID.
        var user_id = user.PostAsync("api/Picture/LoadUserIDByEmail?EmailAddress=eve@test.example", null).Result.Content.ReadAsStringAsync().Result;
        Assert.Equal(site.Sql("SELECT UserID FROM UserPurchase"), user_id);
    }

    // Contact us

    static readonly string[] Message = { "Name", "Fay", "Phone", "(555) 123-4567", "EmailAddress", "fay@test.example", "Message", "Hello gallery", "EmailTo", "owner@test.example" };

    [Fact]
    public void ContactMessageIsSentToTheMailServer()
    {
        // The answer names the site's configured contact address, not the EmailTo field.
        Assert.Equal("Successfully sent message to: contact@renvifen.example", Post(Browser(), "Common/SendEmail", Message));
        // Delivered mail is written as files under Run/smtp/mail/new. The assertion requires
        // exactly one file there.
        string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(site.Run + "/smtp/mail/new")));
        Assert.Contains("X-RcptTo: contact@renvifen.example", mail);
        Assert.DoesNotContain("owner@test.example", mail);
        Assert.Contains("Subject: Message From Photo-World User", mail);
        // Line endings are normalized first, so the body matches whichever endings the mail file
        // has.
        Assert.Contains("Name: Fay\r\nPhone #: (555) 123-4567\r\nEmail: fay@test.example\r\nMessage: Hello gallery", mail.ReplaceLineEndings("\r\n"));
    }

    [Fact]
    public void InvalidContactMessageIsAnswered400OverHttp()
    {
        var message = new { Name = "Fay", Phone = "12345", EmailAddress = "fay@test.example", Message = "Hi", EmailTo = "owner@test.example" };
        // The phone "12345" fails the phone check, so the contact API answers 400.
        Assert.Equal(HttpStatusCode.BadRequest, Browser().PostAsJsonAsync("api/Contact/PostEmail", message).Result.StatusCode);
        // The contact form carries the same phone rule as an unobtrusive validation attribute.
        Assert.Contains("data-val-regex=\"Entered phone format is not valid.\"", Get(Browser(), "Common/ViewContactUs"));
    }

    [Fact]
    public void MailServerDownAnswersTheError()
    {
        // Stops the mail server by the pid it wrote under Run, so sending must fail.
        Shell($"kill $(cat '{site.Run}/smtp/server.pid')");
        try
        {
            Assert.StartsWith("Error:", Post(Browser(), "Common/SendEmail", Message));
        }
        finally
        {
            // Restarts the mail server on SmtpPort even if the assertion fails, because later
            // tests in the class still send mail.
            Shell($"'{Repo}/stubs/smtp/start-smtp-standin.sh' '{site.Run}/smtp' {SmtpPort}");
        }
    }

    // Administration

    [Fact]
    public void AdministratorAddsATypeAGalleryAndAPictureThatTheGalleryShows()
    {
        var (type, gallery) = site.AddGallery("Admin Type", "Admin Gallery", ("Admin Picture", 64, 48, 9.5m));
        var admin = Browser();
        LogIn(admin, AdminUserName, AdminPassword);
        string page = Get(admin, "Gallery/Admin");
        Assert.Contains($"<option value=\"{type}\">Admin Type</option>", page);
        Assert.Contains($"<option value=\"{gallery}\">Admin Gallery</option>", page);
        // The picture was stored with a date, a path under ~/Images/ ending ".jpg", and its exact
        // price.
        Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM Picture WHERE DateAdded IS NOT NULL AND PicturePath LIKE \"~/Images/%.jpg\" AND Price = 9.5"));

        var visitor = Browser();
        string grid = Get(visitor, $"Common/GalleryResult?SelectedGalleryTypeID={type}&SelectedGalleryID={gallery}");
        Assert.Contains("<b>Admin Picture</b> 64 x 48 px", grid);
        // The grid's image source is taken from the page and fetched. It must return the uploaded
        // bytes.
        string image = System.Text.RegularExpressions.Regex.Match(grid, "<img src=\"(/Images/[^\"]+)\"").Groups[1].Value;
        Assert.Equal(ImageOf("Admin Picture"), visitor.GetByteArrayAsync(image).Result);
    }

    [Fact]
    public void AnyoneButTheAdministratorIsSentToTheLoginPage()
    {
        var user = Browser();
        Register(user, "Gil", "gil@test.example", "pass1");
        LogIn(user, "gil@test.example", "pass1");
        // A logged-in ordinary user is redirected to login for the administration page as well.
        Assert.Equal("/Auth/ViewLogin", user.GetAsync("Gallery/Admin").Result.Headers.Location.OriginalString);
        var add = user.PostAsync("Gallery/AddGalleryType", new FormUrlEncodedContent(new Dictionary<string, string> { ["GalleryTypeName"] = "Sneaky" })).Result;
        Assert.Equal("/Auth/ViewLogin", add.Headers.Location.OriginalString);
        // The posted add was redirected before its action ran, so no gallery type was inserted.
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM GalleryType WHERE GalleryTypeName LIKE \"Sneaky\""));
    }
}

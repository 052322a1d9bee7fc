/*
 * Runs the whole site as an xUnit class fixture. It copies src/ to a temporary root, clears its
 * database and images, and points Web.config at the test mail port. It then launches ./start with
 * ports and directories passed in the environment, and polls the home page until it answers.
 * Helpers run shell and sqlite3 commands, post forms, and drive a lazily logged-in administrator
 * client. Tests use that client to add gallery data through the real administration pages. Dispose
 * signals ./start and removes both temporary directories.
 */
using System.Diagnostics;
using System.Net;
using Xunit;

namespace RenviFen.Tests;

/// <summary>
/// The site as ./start serves it, on a copy of src/ with an empty database made from the schema;
/// disposing stops it with all that it started and deletes the copy.
/// </summary>
public sealed class Site : IDisposable
{
    /// <summary>
    /// The port must match the PORT value passed to ./start in the constructor.
    /// </summary>
    public const string Url = "http://127.0.0.1:8091/";
    /// <summary>
    /// Written into the copied Web.config by the sed command, and reused when a test restarts the
    /// mail server.
    /// </summary>
    public const int SmtpPort = 2591;
    public const string AdminUserName = "admin@renvifen.example", AdminPassword = "ChangeMe-Admin1";
    /// <summary>
    /// The repository root, four directories above the folder holding the test binaries.
    /// </summary>
    public static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    public readonly string Root = Directory.CreateTempSubdirectory("renvifen-site").FullName;
    /// <summary>
    /// Working directory given to ./start as RUN. The tests read delivered mail and the mail
    /// server's pid file from under it.
    /// </summary>
    public readonly string Run = Directory.CreateTempSubdirectory("renvifen-run").FullName;
    readonly Process start;
    HttpClient admin;

    public Site()
    {
        // Copying "src/." copies the folder's contents, hidden files included. The sed pattern
        // replaces whatever digits the SmtpPort value held.
        Shell($"cp -r '{Repo}/src/.' '{Root}' && rm -f '{Root}'/App_Data/*.db '{Root}'/Images/*" +
            $" && sed -i 's/key=\"SmtpPort\" value=\"[0-9]*\"/key=\"SmtpPort\" value=\"{SmtpPort}\"/' '{Root}/Web.config'");
        var info = new ProcessStartInfo(Path.Combine(Repo, "start"));
        info.Environment["PORT"] = "8091";
        info.Environment["FCGIPORT"] = "9091";
        info.Environment["SITE"] = Root;
        info.Environment["RUN"] = Run;
        start = Process.Start(info);
        var deadline = DateTime.Now.AddMinutes(3);
        using var probe = new HttpClient();
        // The loop fails at once if ./start exits. Connection errors surface as AggregateException
        // from .Result and are retried every half second until the deadline, after which they
        // escape and fail the fixture.
        while (true)
        {
            Assert.False(start.HasExited, "./start stopped");
            try
            {
                if (probe.GetAsync(Url).Result.IsSuccessStatusCode) return;
            }
            catch (AggregateException) when (DateTime.Now < deadline) { }
            Thread.Sleep(500);
        }
    }

    public static string Shell(string command)
    {
        // Only standard output is captured. It is read to the end before WaitForExit, so a full
        // pipe cannot block the child. A nonzero exit fails the test.
        using var process = Process.Start(new ProcessStartInfo("bash", new[] { "-c", command }) { RedirectStandardOutput = true });
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output.Trim();
    }

    /// <summary>
    /// The query is wrapped in single quotes, so queries here use double quotes for strings.
    /// sqlite3 separates columns with "|".
    /// </summary>
    public string Sql(string query) => Shell($"sqlite3 '{Root}/App_Data/gallery.db' '{query}'");

    /// <summary>A visitor's browser: its own session cookie, redirects not followed.</summary>
    public static HttpClient Browser() =>
        new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };

    public static string Post(HttpClient client, string path, params string[] fields)
    {
        // Fields alternate name and value, and Chunk(2) pairs them, e.g. ("EmailAddress", e,
        // "Password", p) gives two form fields. The count must be even. The body is returned
        // whatever the status code.
        var form = new FormUrlEncodedContent(fields.Chunk(2).Select(f => KeyValuePair.Create(f[0], f[1])));
        return client.PostAsync(path, form).Result.Content.ReadAsStringAsync().Result;
    }

    public static string LogIn(HttpClient client, string email, string password) =>
        Post(client, "Common/LoginUser", "EmailAddress", email, "Password", password);

    HttpClient Admin()
    {
        // Created and logged in on first use, then reused, so its session cookie serves every
        // later AddGallery call.
        if (admin == null)
        {
            admin = Browser();
            LogIn(admin, AdminUserName, AdminPassword);
        }
        return admin;
    }

    HttpStatusCode AddItem(string action, MultipartFormDataContent form, params string[] fields)
    {
        // Each name/value pair becomes a string part added to the multipart form, next to any file
        // part already in it.
        for (int i = 0; i < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
        return Admin().PostAsync("Gallery/" + action, form).Result.StatusCode;
    }

    /// <summary>
    /// Adds a gallery type, one gallery of it and its pictures (each uploaded as the bytes of ImageOf(name))
    /// through the administration page; answers the new type's and gallery's IDs.
    /// </summary>
    public (int Type, int Gallery) AddGallery(string type, string gallery, params (string Name, int W, int H, decimal Price)[] pictures)
    {
        Assert.Equal(HttpStatusCode.Redirect, AddItem("AddGalleryType", new MultipartFormDataContent(), "GalleryTypeName", type));
        // The new ID is read as the table's maximum. This holds because xUnit runs the tests of
        // one class one at a time.
        int typeId = int.Parse(Sql("SELECT MAX(GalleryTypeID) FROM GalleryType"));
        Assert.Equal(HttpStatusCode.Redirect, AddItem("AddGallery", new MultipartFormDataContent(), "GalleryTypeID", typeId.ToString(), "GalleryName", gallery));
        int galleryId = int.Parse(Sql("SELECT MAX(GalleryID) FROM Gallery"));
        foreach (var pic in pictures)
        {
            // The part is named IMGFile to bind to Picture.IMGFile. The ".jpg" file name decides
            // the stored file's extension.
            var form = new MultipartFormDataContent { { new ByteArrayContent(ImageOf(pic.Name)), "IMGFile", pic.Name + ".jpg" } };
            // Price is formatted with the invariant culture so the decimal separator is always a
            // point. PictureSizeMB is fixed at 1.
            Assert.Equal(HttpStatusCode.Redirect, AddItem("AddPicture", form, "GalleryID", galleryId.ToString(), "PictureName", pic.Name,
                "PictureSizeW", pic.W.ToString(), "PictureSizeH", pic.H.ToString(), "PictureSizeMB", "1", "Price", pic.Price.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
        return (typeId, galleryId);
    }

    /// <summary>
    /// The bytes differ per name, so a download or image fetch can be compared with exactly what
    /// was uploaded.
    /// </summary>
    public static byte[] ImageOf(string name) => System.Text.Encoding.UTF8.GetBytes("\xFF\xD8 image of " + name);

    public void Dispose()
    {
        // Signals ./start itself and waits for it before deleting the directories it was using.
        Shell($"kill -TERM {start.Id}");
        start.WaitForExit();
        Directory.Delete(Root, true);
        Directory.Delete(Run, true);
    }
}

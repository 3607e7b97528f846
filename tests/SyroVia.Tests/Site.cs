using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>
    /// Starts what the README's start command starts: the SQL Server stand-in on a new database laid out from db/,
    /// and the site in the web host on the address that web.config's BaseAddress names.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public const string Address = "http://localhost:8080";
        public const string ConnectionString = "Data Source=127.0.0.1,14330;Initial Catalog=SyroVia;User ID=sa;Password=sa;";
        public static readonly string Root = FindRoot();
        /// <summary>The K2 stand-in's providers file: zip, name, status, channel, hd channel, website, tab-separated.</summary>
        public readonly string K2Providers = Path.Combine(Path.GetTempPath(), "syrovia-test-k2-" + Guid.NewGuid().ToString("N") + ".tsv");
        /// <summary>The host's working folder: the site reads and writes some files relative to it.</summary>
        public readonly string HostFolder;
        /// <summary>The ViewLift stand-in's shows file: module id, module title, show id, title, description, image url, permalink.</summary>
        public readonly string ViewLiftShows = Path.Combine(Path.GetTempPath(), "syrovia-test-viewlift-" + Guid.NewGuid().ToString("N") + ".tsv");
        /// <summary>The user requests the K2 stand-in printed, one XML a line.</summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> K2Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly HttpClient Http;
        /// <summary>The site as a magazine's and a portal's deployments run it (SeedDeployments): on 8081 and 8082, no cookies kept, no auto redirect.</summary>
        public readonly HttpClient Magazine, Portal;
        /// <summary>The magazine copy's web root: files put there are served on 8081 (the portal home page's magazine feeds).</summary>
        public readonly string MagazineRoot;
        readonly List<Process> processes = new List<Process>();
        readonly List<string> copies = new List<string>();

        public Site()
        {
            foreach (int port in new[] { 14330, 8091, 8093, 8094, 8080, 8081, 8082 })
                if (Listening(port)) throw new InvalidOperationException("port " + port + " is taken: stop the running site (./run start) first");
            string db = Path.Combine(Path.GetTempPath(), "syrovia-test-" + Guid.NewGuid().ToString("N") + ".db");
            Start("dotnet", "stubs/SqlServer/bin/SqlServer.dll --port 14330 --db " + db + " --schema db/schema.sql --data db/website.sql --procedures db/procedures");
            WaitForPort(14330);
            SeedWebsite();
            SeedDeployments();
            Start("mono", "stubs/K2/bin/K2.exe --port 8091 --providers " + K2Providers, output: line =>
                { if (line.StartsWith("K2 stand-in: UserXML ")) K2Requests.Enqueue(line.Substring("K2 stand-in: UserXML ".Length)); });
            Start("mono", "stubs/Subscriptions/bin/Subscriptions.exe --port 8093");
            Start("mono", "stubs/ViewLift/bin/ViewLift.exe --port 8094 --shows " + ViewLiftShows);
            Directory.CreateDirectory("/tmp/syrovia/mail");
            Directory.CreateDirectory("/tmp/syrovia/thumbnails/video-thumbnails/" + DateTime.Now.ToString("yyyy/MM"));
            // The host works in a folder of its own: the site writes some folders relative to its working directory.
            string work = HostFolder = Path.Combine(Path.GetTempPath(), "syrovia-test-host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            Start("mono", Path.Combine(Root, "stubs/WebHost/bin/WebHost.exe") + " --port 8080 --root " + Path.Combine(Root, "src/SyroVia"), work);
            WaitForPort(8080);
            Http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Address), Timeout = TimeSpan.FromMinutes(3) };
            Magazine = Deploy(8081, 50, out MagazineRoot);
            Portal = Deploy(8082, 52, out _);
        }

        /// <summary>Starts a copy of the web root whose web.config names website as its own and port as its address.</summary>
        HttpClient Deploy(int port, int website, out string root)
        {
            string from = Path.Combine(Root, "src/SyroVia"), work = Path.Combine(Path.GetTempPath(), "syrovia-test-site" + website + "-" + Guid.NewGuid().ToString("N"));
            root = Path.Combine(work, "SyroVia");
            copies.Add(work);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(root, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            string config = Path.Combine(root, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("Id\" value=\"1\"", "Id\" value=\"" + website + "\"").Replace("127.0.0.1:8080", "127.0.0.1:" + port));
            Start("mono", Path.Combine(Root, "stubs/WebHost/bin/WebHost.exe") + " --port " + port + " --root " + root, work);
            WaitForPort(port);
            return new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri("http://localhost:" + port), Timeout = TimeSpan.FromMinutes(3) };
        }

        /// <summary>Runs SQL against the site's database through the stand-in, as the site does.</summary>
        public DataTable Sql(string sql, params object[] nameValuePairs)
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                    cmd.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
                var table = new DataTable();
                new SqlDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// The site's own website, web.config's WebsiteId 1, is laid in by the stand-in from db/website.sql as the start does (its
        /// website row on SiteMaster_Network, settings group, main and footer menus, network home page, channel finder content page,
        /// and the Compass item types). On top of it, what only the tests need: its schedule feeds (files of the magazine copy's
        /// web root, their disk copy in the host's folder), its caches (pages kept for a second, its data for the whole run, as
        /// pages keep it in the shared cache), and a sub genre (the shows listing reads one).
        /// </summary>
        void SeedWebsite() => Sql(@"INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES ('syrovia', 'schedule_file_path', 'schedule-copy.json'),
              ('syrovia', 'schedule_url', 'http://127.0.0.1:8081/schedule.json'), ('syrovia', 'resetschedule_url', 'http://127.0.0.1:8081/'),
              ('syrovia', 'resetschedule_feed_baseURL', 'http://127.0.0.1:8081/reset-schedule.json?day=');
            UPDATE GroupSettings SET [Value] = CASE [Key] WHEN 'Query_Data_Cache_In_Seconds' THEN '86400' ELSE '1' END
              WHERE [Group] = 'syrovia' AND [Key] IN ('Page_Output_Cache_In_Seconds', 'Long_Page_Output_Cache_In_Seconds', 'Query_Data_Cache_In_Seconds');
            INSERT INTO stories (ID, Category, LinkLine, Headline) VALUES (9, 114, 'bass-fishing', 'Bass Fishing');
            INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (1, 9, 114, 0, 0)");

        /// <summary>
        /// The websites of the magazine and portal deployments (Deploy): magazine 50 on SiteMaster_Magazine with its magazine home page 51 (and its feed sections' labels,
        /// and a video of the magazine's in its article video playlist, slot 13, which its article pages play),
        /// portal 52 on Site_Portal with its portal home page 53, whose feed_url names two magazine feeds that the magazine copy serves
        /// from its web root, and whose default ticker slot holds an article (the portal's pages cache the home page as they first find it);
        /// each with its (empty) main menu, its on-demand video player and its settings group (the keys that BasePage and the masters read;
        /// the magazine's also its premium layout and its network website, which its show pages read).
        /// </summary>
        void SeedDeployments() => Sql(@"INSERT INTO stories (ID, Category, LinkLine, Headline, Title, SubTitle, StringData14, Association, URL, StringData16) VALUES
              (50, 100, 'syrovia-magazine', 'SyroVia Magazine', 'SyroVia Magazine', 'Magazine', '/SiteMaster_Magazine.Master', 'syrovia-magazine', '127.0.0.1:8081', '/img'),
              (52, 100, 'syrovia-portal', 'SyroVia Portal', 'SyroVia Portal', 'Portal', '/Site_Portal.Master', 'syrovia-portal', '127.0.0.1:8082', '/img');
            INSERT INTO stories (ID, Category, LinkLine, Headline, Author, Owner, StringData3) VALUES
              (51, 326, 'magazine-home', 'SyroVia Magazine Home', 'Our Other Magazines', 'Special Interest Magazines', NULL),
              (53, 330, 'portal-home', 'SyroVia Portal Home', NULL, NULL, 'http://127.0.0.1:8081/magazines.json;http://127.0.0.1:8081/special-magazines.json'),
              (54, 102, 'magazine-menu', 'Main', NULL, NULL, NULL), (55, 102, 'portal-menu', 'Main', NULL, NULL, NULL),
              (56, 130, 'magazine-player', 'Player', NULL, NULL, NULL), (57, 130, 'portal-player', 'Player', NULL, NULL, NULL);
            INSERT INTO stories (ID, Category, LinkLine, LargeSubhead, intData2, Archived) VALUES (58, 302, 'portal-ticker', 'Portal Ticker Story', 52, 1);
            INSERT INTO stories (ID, Category, LinkLine, Headline, LargeSubhead, intData2, StringData5) VALUES
              (59, 202, 'magazine-playlist-video', 'Magazine Playlist Video', 'Magazine Playlist Video', 50, 'http://127.0.0.1/videos/magazine-playlist.mp4');
            INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (50, 51, 326, 10, 0), (52, 53, 330, 10, 0),
              (50, 54, 102, 0, 0), (52, 55, 102, 0, 0), (50, 56, 130, 12, 0), (52, 57, 130, 12, 0), (53, 58, 302, 26, 0), (51, 59, 202, 13, 0);
            INSERT INTO GroupSettings ([Group], [Key], [Value]) SELECT g.name, k.[Key], k.[Value] FROM (SELECT 'syrovia-magazine' AS name UNION SELECT 'syrovia-portal') g,
              (SELECT 'searchurl' AS [Key], '/Search-Results.aspx' AS [Value] UNION SELECT 'cookieID', '0' UNION SELECT 'termsID', '0' UNION SELECT 'privacyID', '0'
               UNION SELECT 'http_status', 'http' UNION SELECT 'Page_Output_Cache_In_Seconds', '1' UNION SELECT 'Long_Page_Output_Cache_In_Seconds', '1'
               UNION SELECT 'Query_Data_Cache_In_Seconds', '86400') k;
            INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES ('syrovia-magazine', 'MagazinePremium-2nd-layout', 'on'), ('syrovia-magazine', 'network_website_id', '1')");

        /// <summary>A stories row of the category with LinkLine name; cols (a comma list) names further columns, given in values. Answers its id.</summary>
        public int AddStory(int category, string name, string cols = null, params object[] values)
        {
            var names = string.IsNullOrEmpty(cols) ? new string[0] : cols.Split(',').Select(c => c.Trim()).ToArray();
            var args = new object[] { "@c", category, "@n", name }.Concat(names.SelectMany((c, i) => new[] { "@p" + i, values[i] })).ToArray();
            return Convert.ToInt32(Sql("INSERT INTO stories (Category, LinkLine" + string.Concat(names.Select(c => ", " + c)) + ") VALUES (@c, @n"
                + string.Concat(names.Select((c, i) => ", @p" + i)) + "); SELECT SCOPE_IDENTITY()", args).Rows[0][0]);
        }

        /// <summary>A loopback HTTP server standing in for an outside feed: answers GET path with body, anything else 404; returns its address.</summary>
        public static string Feed(string path, string body)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var bytes = System.Text.Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == path ? 200 : 404;
                    if (context.Response.StatusCode == 200) context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return address;
        }

        public HttpResponseMessage Get(string path) => Http.GetAsync(path).Result;

        public string GetText(string path)
        {
            var response = Get(path);
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, path + " answered " + (int)response.StatusCode + ": " + body);
            return body;
        }

        void Start(string file, string args, string workingDirectory = null, Action<string> output = null)
        {
            var info = new ProcessStartInfo(file, args) { WorkingDirectory = workingDirectory ?? Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { if (e.Data != null) output?.Invoke(e.Data); };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            processes.Add(p);
        }

        static bool Listening(int port)
        {
            try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", port); return true; } }
            catch (SocketException) { return false; }
        }

        static void WaitForPort(int port)
        {
            for (int i = 0; i < 600 && !Listening(port); i++) Thread.Sleep(100);
            if (!Listening(port)) throw new TimeoutException("nothing listens on port " + port);
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "src", "SyroVia.csproj"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            Http?.Dispose();
            Magazine?.Dispose();
            Portal?.Dispose();
            foreach (var p in processes) { try { p.Kill(); p.WaitForExit(5000); } catch (InvalidOperationException) { } }
            foreach (string dir in copies) { try { Directory.Delete(dir, true); } catch (IOException) { } }
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}

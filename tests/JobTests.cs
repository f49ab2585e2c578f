using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// Starts the service stand-in on a free loopback port, and sf1 against it from a folder that
// holds the EJ2 files that Startup copies.
public class Site : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory().FullName;
    public readonly WebApplicationFactory<Program> Service = new();
    public readonly WebApplicationFactory<sf1.Program> App;

    public Site()
    {
        // Port 0 lets the system choose a free port, and a real Kestrel server is needed because
        // sf1 reaches the service over the network rather than through an in-memory test server.
        Service.UseKestrel(options => options.Listen(IPAddress.Loopback, 0));
        // The server must be started before its address can be read on the next line.
        Service.StartServer();
        string url = Service.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        string ej2 = Path.Combine(Folder, "node_modules/@syncfusion/ej2-js-es5/");
        Directory.CreateDirectory(ej2 + "scripts");
        Directory.CreateDirectory(ej2 + "styles");
        // Each file holds its own source path as text, so a test can tell which file was copied
        // where: wwwroot/js/ej2/ej2.min.js must then read "scripts/ej2.min.js".
        foreach (string file in new[] { "scripts/ej2.min.js", "styles/bootstrap.css", "styles/bootstrap4.css", "styles/material.css", "styles/highcontrast.css", "styles/fabric.css" })
            File.WriteAllText(ej2 + file, file);
        App = new WebApplicationFactory<sf1.Program>().WithWebHostBuilder(builder => builder.ConfigureAppConfiguration((_, config) =>
        {
            Directory.SetCurrentDirectory(Folder); // after the content root is found, before Startup copies
            config.AddInMemoryCollection(new Dictionary<string, string> { ["ServiceUrl"] = url + "/api/" });
        }));
    }

    public void Dispose()
    {
        // sf1 is stopped before the service it calls.
        App.Dispose();
        Service.Dispose();
    }
}

public class JobTests(Site site) : IClassFixture<Site>
{
    /// <summary>
    /// The factory's client keeps cookies, so a login holds for the rest of the same test.
    /// </summary>
    readonly HttpClient client = site.App.CreateClient();

    /// <summary>
    /// The body is returned whatever the status code, so callers check the content rather than the
    /// status.
    /// </summary>
    async Task<string> Post(string url, HttpContent content) =>
        await (await client.PostAsync(url, content)).Content.ReadAsStringAsync();

    Task<string> Post(string url, string json) => Post(url, new StringContent(json, Encoding.UTF8, "application/json"));

    Task<string> Login(string userName, string password) =>
        Post("/Login/Login", new FormUrlEncodedContent(new Dictionary<string, string> { ["UserName"] = userName, ["Password"] = password }));

    /// <summary>
    /// The $$ raw string keeps single braces as literal JSON, and {{username}} inserts the name;
    /// the answer's "result" array holds every user whose username equals it.
    /// </summary>
    async Task<JsonArray> UsersNamed(string username) =>
        JsonNode.Parse(await Post("/User/UrlDatasource", $$"""{"requiresCounts":true,"where":[{"field":"username","operator":"equal","value":"{{username}}"}]}"""))!["result"]!.AsArray();

    [Fact]
    public async Task StartCopiesTheEj2FilesAndServesTheSite()
    {
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/")).StatusCode);
        Assert.Equal("scripts/ej2.min.js", File.ReadAllText(Path.Combine(site.Folder, "wwwroot/js/ej2/ej2.min.js")));
        Assert.Equal("styles/material.css", File.ReadAllText(Path.Combine(site.Folder, "wwwroot/css/ej2/material.css")));
    }

    [Fact]
    public async Task HomeShowsTheServiceMenuWithChildrenUnderTheirParentAndLogin()
    {
        string home = await client.GetStringAsync("/");
        // The pattern requires the Verwaltung link to be followed directly by a nested list whose
        // first entry is Benutzer, which shows that the child is placed under its parent.
        Assert.Matches(@"Verwaltung</a>\s*<ul>\s*<li><a href=""/User/Index"">Benutzer</a>", home);
        Assert.Contains(@"<a href=""/Form/Index"">Formular</a>", home);
        Assert.Contains(@"<a href=""/Home/Login"">Login</a>", home);
    }

    [Fact]
    public async Task LoginFromTheMenuAcceptsTheRightPairOnly()
    {
        Assert.Contains(@"name=""Password""", await client.GetStringAsync("/Home/Login"));
        Assert.Equal("""{"result":true}""", await Login("anna", "geheim"));
        // Once logged in, the menu no longer offers Login.
        Assert.DoesNotContain(">Login</a>", await client.GetStringAsync("/"));
        // A wrong password and an empty one get the same refusal text.
        Assert.Equal("""{"result":"Kann nicht angemeldet werden!"}""", await Login("anna", "falsch"));
        Assert.Equal("""{"result":"Kann nicht angemeldet werden!"}""", await Login("anna", ""));
    }

    [Fact]
    public async Task PrivacyAndErrorPagesRender()
    {
        Assert.Contains("<h1>Datenschutz</h1>", await client.GetStringAsync("/Home/Privacy"));
        // The pattern needs a request id of at least one character.
        Assert.Matches("Request ID: <code>.+</code>", await client.GetStringAsync("/Home/Error"));
    }

    [Fact]
    public async Task FormSaveShowsTheNamesJoined()
    {
        // The first and last names are joined without a space.
        Assert.Contains("AnnaMuster", await client.GetStringAsync("/Form/Save?firstname=Anna&lastname=Muster"));
    }

    [Fact]
    public async Task UserIndexHoldsTheGridsDataUrls()
    {
        string page = await client.GetStringAsync("/User/Index");
        // The grid on the page must point at all four actions by their quoted URLs.
        foreach (string action in new[] { "UrlDatasource", "Insert", "Update", "Remove" })
            Assert.Contains($"\"/User/{action}\"", page);
    }

    [Fact]
    public async Task DataRequestSearchesFiltersSortsAndPagesAfterLoginOnly()
    {
        // Without a login the data action answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("/User/UrlDatasource", new StringContent("{}", Encoding.UTF8, "application/json"))).StatusCode);
        await Login("anna", "geheim");
        // bwpm.ch: admin, anna, carla, daniel; carla is not active, admin has ID 1; the last sort
        // sorts first: passwort daniel before geheim (anna).
        JsonNode answer = JsonNode.Parse(await Post("/User/UrlDatasource", """
            {"requiresCounts":true,"skip":1,"take":1,
             "search":[{"fields":["ID","username","email"],"operator":"contains","key":"BWPM","ignoreCase":true}],
             "where":[{"isComplex":true,"condition":"and","predicates":[
               {"isComplex":false,"field":"aktiv","operator":"equal","value":true},
               {"isComplex":true,"condition":"or","predicates":[
                 {"isComplex":false,"field":"ID","operator":"greaterthan","value":1},
                 {"isComplex":false,"field":"username","operator":"startswith","value":"x","ignoreCase":true}]}]}],
             "sorted":[{"name":"username","direction":"ascending"},{"name":"passwort","direction":"ascending"}]}
            """))!;
        // The search for "BWPM" matches all four users by email, "aktiv" drops carla, and the "or"
        // group drops admin, whose ID is 1 and whose name does not start with x. That leaves anna
        // and daniel, so count 2 is taken before paging. Passwort sorts first, putting daniel
        // before anna, so skip 1 and take 1 leave anna.
        Assert.Equal(2, (int)answer["count"]!);
        Assert.Equal("anna", (string)answer["result"]![0]!["username"]!);
        Assert.Single(answer["result"]!.AsArray());
    }

    [Fact]
    public async Task InsertUpdateAndRemoveChangeTheServiceUsersAfterLoginOnly()
    {
        // Before login every call must be refused: had Remove run, user 1 (admin) would be gone,
        // and had Insert run, emil would exist, and the next two lines check both.
        foreach (string action in new[] { "Insert", "Update", "Remove" })
            await Post("/User/" + action, """{"value":{"ID":1,"username":"emil"},"key":1,"action":"remove"}""");
        await Login("anna", "geheim");
        Assert.Empty(await UsersNamed("emil"));
        Assert.Single(await UsersNamed("admin"));
        // ID 0 leaves the service to choose the new user's ID, which the next line reads back.
        await Post("/User/Insert", """{"value":{"ID":0,"username":"emil","email":"emil@test.ch"},"action":"insert"}""");
        int id = (int)(await UsersNamed("emil")).Single()!["ID"]!;
        await Post("/User/Update", $$"""{"value":{"ID":{{id}},"username":"emil","email":"emil@neu.ch"},"action":"update","key":{{id}}}""");
        Assert.Equal("emil@neu.ch", (string)(await UsersNamed("emil")).Single()!["email"]!);
        // Remove needs only the key, not the user's values.
        await Post("/User/Remove", $$"""{"key":{{id}},"keyColumn":"ID","action":"remove"}""");
        Assert.Empty(await UsersNamed("emil"));
    }
}

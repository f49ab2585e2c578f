// Stand-in for the BWPM REST service that the front end calls: users and menu items kept in
// memory, seeded at start from data.json beside it. It answers only what the front end asks.
using System.Text.Json;
using BWPMModels;

var app = WebApplication.Create(args);
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web)!;
var users = data.users;

app.MapGet("api/user/", () => users);
app.MapGet("api/user/{username},{passwort}", (string username, string passwort) =>
    users.Where(u => u.username == username && u.passwort == passwort));
app.MapPost("api/user/", (User user) =>
{
    user.ID = users.Select(u => u.ID).DefaultIfEmpty().Max() + 1;
    users.Add(user);
});
app.MapPut("api/user/{id:int}", (int id, User user) =>
{
    int index = users.FindIndex(u => u.ID == id);
    if (index < 0) return Results.NotFound();
    users[index] = user;
    return Results.Ok();
});
app.MapDelete("api/user/{id:int}", (int id) => users.RemoveAll(u => u.ID == id) > 0 ? Results.Ok() : Results.NotFound());
app.MapGet("api/menuitem/{menutype:int}", (int menutype) =>
    data.menuitems.Where(m => m.menutype == menutype).OrderBy(m => m.sort));
app.Run();

record Data(List<User> users, List<MenuItem> menuitems);

// Stand-in for the app's REST backend: the minimal-API server that the app reaches at SyraRia.url and through the engine stand-in's redirect of outside hosts.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;

Server.StubServer.Create(args.Length > 0 ? args[0] : null, args.Length > 1 ? args[1] : "http://localhost:8888").Run();

namespace Server
{
    public static class StubServer
    {
        public static Store Store { get; private set; }

        static readonly SemaphoreSlim Gate = new(1, 1);
        static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { PropertyNamingPolicy = null };
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

        public static WebApplication Create(string seedFile = null, string url = "http://localhost:8888")
        {
            Store = Store.Load(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            // No watch on the settings files: a server per test would each hold an inotify instance.
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            app.Use(async (ctx, next) =>
            {
                ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "/", "/{2,}", "/"));
                await Gate.WaitAsync();
                try { await next(); }
                finally { Gate.Release(); }
            });
            app.UseRouting();
            MapAccount(app);
            MapCads(app);
            MapNotes(app);
            MapOutside(app);
            return app;
        }

        static IResult Unauthorized() => Results.Json(new { error = "Unauthenticated." }, statusCode: 401);
        static IResult Forbidden() => Results.Json(new { error = "Forbidden." }, statusCode: 403);
        static IResult NotFound() => Results.Json(new { error = "Not found." }, statusCode: 404);

        static string Bearer(HttpRequest req)
        {
            var header = req.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        static User Caller(HttpRequest req) => Store.UserForToken(Bearer(req));

        static async Task<Dictionary<string, string>> Form(HttpRequest req)
        {
            if (req.HasFormContentType)
                return (await req.ReadFormAsync()).ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
            return QueryHelpers.ParseQuery(await new StreamReader(req.Body).ReadToEndAsync()).ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
        }

        static async Task<T> Body<T>(HttpRequest req) => JsonSerializer.Deserialize<T>(await new StreamReader(req.Body).ReadToEndAsync(), Json);

        static object UserJson(User user, string token) => new { user.id, user.email, user.activated, user.type, token, user.allow_notes };

        static IResult CadList(HttpRequest req, Func<User, List<Cad>> pick)
        {
            var user = Caller(req);
            return user == null ? Unauthorized() : Results.Json(pick(user));
        }

        static void MapAccount(WebApplication app)
        {
            app.MapPost("/api/register", async (HttpRequest req) =>
            {
                var form = await Form(req);
                var email = form.GetValueOrDefault("email", "").Trim().ToLowerInvariant();
                var password = form.GetValueOrDefault("password", "");
                var errors = new Dictionary<string, string[]>();
                if (email == "")
                    errors["email"] = ["The email field is required."];
                else if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    errors["email"] = ["The email must be a valid email address."];
                else if (Store.FindUser(email) != null)
                    errors["email"] = ["The email has already been taken."];
                if (password == "")
                    errors["password"] = ["The password field is required."];
                else if (password.Length < 6)
                    errors["password"] = ["The password must be at least 6 characters."];
                else if (password != form.GetValueOrDefault("password_confirmation"))
                    errors["password"] = ["The password confirmation does not match."];
                if (errors.Count > 0)
                    return Results.Json(errors, statusCode: 422);
                var user = Store.AddUser(email, password, "Free", activated: false);
                user.first_name = form.GetValueOrDefault("first_name");
                user.last_name = form.GetValueOrDefault("last_name");
                return Results.Json(new { registered = true });
            });

            app.MapPost("/api/login", async (HttpRequest req) =>
            {
                var form = await Form(req);
                var user = Store.FindUser(form.GetValueOrDefault("email"));
                if (!Store.CheckPassword(user, form.GetValueOrDefault("password")))
                    return Results.Json(new { access_token = (string)null, activated = false, error = "invalid_credentials" }, statusCode: 401);
                return Results.Json(new { access_token = Store.IssueToken(user), activated = user.activated == 1, error = (string)null });
            });

            app.MapPost("/api/activateEmail/resendEmail", (HttpRequest req) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                user.resends++;
                return Results.Ok();
            });

            app.MapGet("/api/user", (HttpRequest req) =>
            {
                var user = Caller(req);
                return user == null ? Unauthorized() : Results.Json(UserJson(user, Bearer(req)));
            });

            app.MapPost("/api/social/login", async (HttpRequest req) =>
            {
                var fbToken = (await Form(req)).GetValueOrDefault("token");
                if (string.IsNullOrEmpty(fbToken))
                    return Unauthorized();
                var user = Store.FacebookTokens.TryGetValue(fbToken, out var id) ? Store.UserById(id) : null;
                if (user == null)
                {
                    user = Store.AddUser(null, null);
                    user.email = $"facebook{user.id}@facebook.local";
                    Store.FacebookTokens[fbToken] = user.id;
                }
                return Results.Json(UserJson(user, Store.IssueToken(user)));
            });
        }

        static void MapCads(WebApplication app)
        {
            app.MapGet("/api/cads", (HttpRequest req) => CadList(req, Store.AllCads));

            app.MapGet("/api/cads/{id:int}/delete", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null)
                    return Unauthorized();
                if (cad == null)
                    return NotFound();
                if (cad.user_id == user.id)
                    Store.DeleteCad(cad);
                else if (Store.Shares.RemoveAll(s => s.cad_id == id && s.user_id == user.id) == 0)
                    return Forbidden();
                return Results.Ok();
            });

            app.MapGet("/api/shareCad/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null)
                    return Unauthorized();
                if (cad == null || !Store.CanSee(user, cad))
                    return NotFound();
                if (cad.user_id != user.id && !Store.IsShared(cad, user))
                    Store.Shares.Add(new Share { cad_id = id, user_id = user.id });
                return Results.Ok();
            });

            app.MapGet("/api/cads/{id:int}/download/{platform}", (HttpRequest req, int id, string platform) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (platform != "Android" && platform != "iOS" || cad == null)
                    return NotFound();
                if (!Store.CanSee(user, cad))
                    return user == null ? Unauthorized() : Forbidden();
                var version = req.Query["version"].ToString();
                // The storage address that SyraRia.buildDownloadLink also builds for the caller, so the bundle
                // cache finds a downloaded model; the engine stand-in routes that host back here.
                var path = $"/modelviewer-storage/users/{user?.email?.Replace("@", "%")}/{cad.build_folder}/{(version == "" ? "0" : version)}_{cad.build_folder}_{platform}.unity3d";
                var size = cad.file_size > 0 ? (int)cad.file_size : Bundle(path).Length;
                return Results.Json(new { link = "https://s3.amazonaws.com" + path, cad.build_folder, size });
            });

            app.MapPost("/api/cads/{id:int}/updatePreferences", async (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null)
                    return Unauthorized();
                if (cad == null)
                    return NotFound();
                if (cad.user_id != user.id)
                    return Forbidden();
                var p = await Body<Preferences>(req);
                // As the callers send them: a null position or move mode, and -1 for height, speed
                // or lighting, leave that value as it was (a spawn-only or settings-only save).
                cad.position = p.position ?? cad.position;
                cad.moveMode = p.moveMode ?? cad.moveMode;
                cad.speed = p.speed == -1 ? cad.speed : p.speed;
                cad.lighting = p.lighting == -1 ? cad.lighting : p.lighting;
                cad.sun_angle = p.sun_angle;
                cad.house_angle = p.house_angle;
                cad.height = p.height == -1 ? cad.height : p.height;
                if (cad.sky_spheres != null)
                {
                    cad.sky_spheres.rotation = p.sky_rotation;
                    cad.sky_spheres.height = p.sky_height;
                }
                cad.floor = p.has_floor;
                cad.floor_height = p.floor_height;
                return Results.Ok();
            });

            app.MapGet("/api/channels", () => Results.Json(Store.Channels.Select(ch => new { ch.id, ch.name }).ToList()));

            app.MapGet("/api/channels/{id:int}/cads", (int id) =>
            {
                var channel = Store.Channels.FirstOrDefault(ch => ch.id == id);
                if (channel == null)
                    return Results.Json(new List<Cad>(), statusCode: 404);
                return Results.Json(channel.cads.Select(Store.CadById).Where(c => c != null).ToList());
            });

            app.MapGet("/api/v2/projects", (HttpRequest req) => CadList(req, Store.Projects));

            app.MapGet("/api/v2/projects/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null && (cad == null || !Store.IsPublic(cad)))
                    return Unauthorized();
                return cad == null ? Results.Json(new List<Cad>(), statusCode: 404) : Results.Json(new List<Cad> { cad });
            });

            app.MapPut("/api/v2/projects/{id:int}", async (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null)
                    return Unauthorized();
                if (cad == null)
                    return NotFound();
                if (cad.user_id != user.id)
                    return Forbidden();
                foreach (var (key, value) in await Body<Dictionary<string, string>>(req))
                {
                    var prop = typeof(Cad).GetProperty(key);
                    if (prop != null && key != "id" && key != "user_id" && (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(string)))
                        prop.SetValue(cad, Convert.ChangeType(value, prop.PropertyType, CultureInfo.InvariantCulture));
                }
                return Results.Ok();
            });

            app.MapDelete("/api/v2/projects/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var cad = Store.CadById(id);
                if (user == null)
                    return Unauthorized();
                if (cad == null)
                    return NotFound();
                if (cad.user_id != user.id)
                    return Forbidden();
                Store.DeleteCad(cad);
                return Results.Ok();
            });

            app.MapGet("/api/v2/shares", (HttpRequest req) => CadList(req, Store.SharedWith));

            app.MapDelete("/api/v2/shares/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                return Store.Shares.RemoveAll(s => s.cad_id == id && s.user_id == user.id) > 0 ? Results.Ok() : NotFound();
            });

            app.MapGet("/api/v2/favorites", (HttpRequest req) => CadList(req, Store.FavoritesOf));

            app.MapPost("/api/v2/favorites", async (HttpRequest req) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                var cad = int.TryParse((await Form(req)).GetValueOrDefault("id"), out var id) ? Store.CadById(id) : null;
                if (cad == null || !Store.CanSee(user, cad))
                    return NotFound();
                if (!Store.IsFavorite(cad, user))
                    Store.Favorites.Add(new Favorite { cad_id = cad.id, user_id = user.id });
                return Results.Ok();
            });

            app.MapDelete("/api/v2/favorites/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                return Store.Favorites.RemoveAll(f => f.cad_id == id && f.user_id == user.id) > 0 ? Results.Ok() : NotFound();
            });

            app.MapGet("/api/colors", () => Results.Json(Store.Colors));
        }

        static bool MayEdit(User user, int authorId, int cadId) => authorId == user.id || Store.CadById(cadId)?.user_id == user.id;

        static void MapNotes(WebApplication app)
        {
            app.MapGet("/api/notes/{cadId:int}", (HttpRequest req, int cadId) =>
                Caller(req) == null ? Unauthorized() : Results.Json(Store.Notes.Where(n => n.cad_id == cadId).OrderBy(n => n.id).ToList()));

            app.MapPost("/api/notes/create", async (HttpRequest req) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                var note = await Body<Note>(req);
                if (Store.CadById(note.cad_id) == null)
                    return NotFound();
                note.id = Store.NextId(Store.Notes.Select(n => n.id));
                note.user_id = user.id;
                Store.Notes.Add(note);
                return Results.Json(note.id);
            });

            app.MapGet("/api/notes/delete/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var note = Store.Notes.FirstOrDefault(n => n.id == id);
                if (user == null)
                    return Unauthorized();
                if (note == null)
                    return NotFound();
                if (!MayEdit(user, note.user_id, note.cad_id))
                    return Forbidden();
                Store.Notes.Remove(note);
                Store.Comments.RemoveAll(c => c.note_id == id);
                return Results.Ok();
            });

            app.MapPost("/api/notes/update/{id:int}", async (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var note = Store.Notes.FirstOrDefault(n => n.id == id);
                if (user == null)
                    return Unauthorized();
                if (note == null)
                    return NotFound();
                if (!MayEdit(user, note.user_id, note.cad_id))
                    return Forbidden();
                var data = await Body<Note>(req);
                note.title = data.title;
                note.message = data.message;
                note.position = data.position ?? note.position;
                note.waypoint = data.waypoint ?? note.waypoint;
                return Results.Ok();
            });

            app.MapGet("/api/comments/{noteId:int}", (int noteId) =>
                Results.Json(Store.Comments.Where(c => c.note_id == noteId).OrderBy(c => c.id)
                    .Select(c => new { c.id, c.user_id, c.note_id, c.comment, user = new { email = Store.UserById(c.user_id)?.email } }).ToList()));

            app.MapPost("/api/comments/post", async (HttpRequest req) =>
            {
                var user = Caller(req);
                if (user == null)
                    return Unauthorized();
                var comment = await Body<Comment>(req);
                if (string.IsNullOrWhiteSpace(comment.comment) || !Store.Notes.Any(n => n.id == comment.note_id))
                    return Results.Json(-1, statusCode: 422);
                comment.id = Store.NextId(Store.Comments.Select(c => c.id));
                comment.user_id = user.id;
                Store.Comments.Add(comment);
                return Results.Json(comment.id);
            });

            app.MapGet("/api/comments/delete/{id:int}", (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var comment = Store.Comments.FirstOrDefault(c => c.id == id);
                if (user == null)
                    return Unauthorized();
                if (comment == null)
                    return NotFound();
                if (!MayEdit(user, comment.user_id, Store.Notes.FirstOrDefault(n => n.id == comment.note_id)?.cad_id ?? 0))
                    return Forbidden();
                Store.Comments.Remove(comment);
                return Results.Ok();
            });

            app.MapPost("/api/comments/update/{id:int}", async (HttpRequest req, int id) =>
            {
                var user = Caller(req);
                var comment = Store.Comments.FirstOrDefault(c => c.id == id);
                if (user == null)
                    return Unauthorized();
                if (comment == null)
                    return NotFound();
                if (!MayEdit(user, comment.user_id, Store.Notes.FirstOrDefault(n => n.id == comment.note_id)?.cad_id ?? 0))
                    return Forbidden();
                var data = await Body<Comment>(req);
                if (string.IsNullOrWhiteSpace(data.comment))
                    return Results.Json(new { error = "The comment field is required." }, statusCode: 422);
                comment.comment = data.comment;
                return Results.Ok();
            });
        }

        static byte[] Bundle(string path)
        {
            if (Store.Files.TryGetValue(path, out var bytes))
                return bytes;
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            var name = Regex.Replace(Path.GetFileNameWithoutExtension(path), "_(Android|iOS)$", "");
            var folder = parts.Length > 1 && name.EndsWith("_" + parts[^2]) ? parts[^2] : name;
            return Encoding.UTF8.GetBytes(folder);
        }

        static void MapOutside(WebApplication app)
        {
            app.MapGet("/", (HttpContext ctx) =>
            {
                var ip = ctx.Connection.RemoteIpAddress;
                return Results.Text((ip.IsIPv4MappedToIPv6 ? ip.MapToIPv4() : ip).ToString());
            });

            app.MapGet("/smartlink/{**key}", (HttpContext ctx, string key) =>
            {
                if (!Store.SmartLinks.TryGetValue(key, out var link))
                    return NotFound();
                ctx.Response.Headers["LINK_TYPE"] = link.type;
                return Results.Text(JsonSerializer.Serialize(new { cad_id = link.cad_id.ToString(), model = Store.CadById(link.cad_id) }, Json), "application/json");
            });

            app.MapPost("/smartlink/{**key}", async (HttpRequest req, string key) =>
            {
                Store.SmartLinks[key] = await Body<SmartLink>(req);
                return Results.Ok();
            });

            app.MapDelete("/smartlink/{**key}", (string key) => Store.SmartLinks.Remove(key) ? Results.Ok() : NotFound());

            app.MapGet("/{**path}", (HttpRequest req) =>
            {
                var path = req.Path.Value;
                var ext = Path.GetExtension(path).ToLowerInvariant();
                // A bundle with no stored file still gets bytes, the UTF-8 folder name taken from
                // its path, unlike S3, which answers a missing key with a 404 error; for example
                // /users/a/House/0_House_Android.unity3d loses "_Android" to give "0_House", which
                // ends with "_House", so the bytes of "House" are returned.
                if (ext == ".unity3d")
                    return Results.Bytes(Bundle(path), "application/octet-stream");
                if (ext != ".png" && ext != ".jpg" && ext != ".jpeg")
                    return NotFound();
                // An image path listed in Store.Images but never uploaded is answered with the
                // blank PNG, where S3 would give a 404 for the missing key.
                return Store.Files.TryGetValue(path, out var bytes) ? Results.Bytes(bytes, ext == ".png" ? "image/png" : "image/jpeg")
                    : Store.Images.Contains(path) ? Results.Bytes(BlankPng, "image/png") : NotFound();
            });

            app.MapPut("/{**path}", async (HttpRequest req) =>
            {
                var body = new MemoryStream();
                await req.Body.CopyToAsync(body);
                Store.Files[req.Path.Value] = body.ToArray();
                return Results.Ok();
            });
        }
    }
}

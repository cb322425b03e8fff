// Stand-in for the game's backend, which is not rebuilt: the two routes that UserDataFetcher asks,
// answered from a JSON file of users keyed by token (first argument), on http://localhost:3000.
using System.Text.Json.Nodes;

JsonObject users = JsonNode.Parse(File.ReadAllText(args[0]))!.AsObject();
WebApplication app = WebApplication.Create();

// The user whose token comes as "Authorization: Bearer TOKEN"; 401 for a missing or unknown token.
IResult Answer(HttpRequest request, params string[] fields) =>
    request.Headers.Authorization.ToString() is string header && header.StartsWith("Bearer ") && users[header[7..]] is JsonObject user
        ? Results.Json(fields.ToDictionary(field => field, field => user[field]))
        : Results.Unauthorized();

app.MapGet("/api/users/user", (HttpRequest request) => Answer(request, "username", "email"));
app.MapGet("/api/users/userprogress", (HttpRequest request) => Answer(request, "currentLevel", "badgesEarned", "wpm", "lastUpdated"));
app.Run("http://localhost:3000");

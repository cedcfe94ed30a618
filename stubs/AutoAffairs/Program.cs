// Stand-in for the remote AutoAffairs service, which can't be had here. It looks terminals up by
// machine_identi and areas by code in data.json; run it with --urls http://127.0.0.1:<port>.
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
var app = WebApplication.Create(args);
app.MapPost("/AutoAffairs/GetTerminalInitInfo", async (HttpRequest request) =>
{
    var id = (await JsonNode.ParseAsync(request.Body))?["machine_identi"]?.GetValue<string>();
    var terminal = id == null ? null : data["terminals"]![id];
    return Results.Json(new { State = terminal == null ? 0 : 1, Obj = terminal });
});
app.MapGet("/AutoAffairs/getareainfo", (string areacode) =>
{
    var area = data["areas"]![areacode];
    return Results.Json(new { Result = area != null, Data = area });
});
app.Run();

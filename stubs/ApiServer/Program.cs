// Stand-in for the maker's two servers, the Statistics API and the Services API, which can't be had: a small working
// replacement serving on one port the operations the app's services call at run time, on the routes of the app's
// clients (BRIREFENStatisticsAPI under /statistics/, BRIREFENServicesAPI under /services/). Every answer is
// computed from the files in Data/ (a later edition than the app's seed): updatedAfter filters on the data's dates,
// last-update dates are the data's newest, zips are built on request. Operations whose callers pass a bearer token
// refuse a request without one with 401. Users' display names (`me`) are kept in memory.
// Start: dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:5080
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, name + ".json")))!;
IEnumerable<JsonNode> Items(string name) => Load(name).AsArray().Select(item => item!);
IEnumerable<JsonNode> Of(string name, string applicationId) => Items(name).Where(item => Is(item["applicationId"], applicationId));

// ---- Statistics API
var statistics = app.MapGroup("/statistics/api/v1");
var secured = statistics.MapGroup("").AddEndpointFilter(async (context, next) =>
    HasBearerToken(context.HttpContext.Request) ? await next(context) : Results.Unauthorized());

foreach (var (route, file) in new[]
{
    ("enumerations", "enumerations"), ("enumerations/order", "enumerationOrder"),
    ("materialstategroupings", "materialStateGroupings"), ("processsequences", "processSequences"),
    ("brirefenproductcharacteristicgroupings", "brirefenProductCharacteristicGroupings"),
    ("characteristicunitformats", "characteristicUnitFormats"),
    ("materialstategroupunitformats", "materialStateGroupUnitFormats"), ("dimensiondefinitions", "dimensionDefinitions")
})
{
    secured.MapGet("configuration/" + route, () => Json(Load(file)));
}

// The Services API is this server's /services/.
secured.MapGet("configuration/app", (HttpRequest request) =>
{
    var configuration = Load("appConfiguration");
    configuration["brirefenServicesUrl"] = $"{request.Scheme}://{request.Host}{request.PathBase}/services/";
    return Json(configuration);
});

statistics.MapGet("lastupdates", (string? statisticsEditionId) =>
    Edition(statisticsEditionId) is { } edition
        ? Json(new { statisticsLastUpdateUtc = edition.Max(s => Date(s["statisticHeader"]?["lastUpdateUtc"])) })
        : UnknownEdition(statisticsEditionId));

statistics.MapGet("red/headers", (string? statisticsEditionId, string? updatedAfter) =>
    Edition(statisticsEditionId) is not { } edition ? UnknownEdition(statisticsEditionId)
    : UpdatedAfter(edition.Select(s => s["statisticHeader"]!), updatedAfter, h => h["lastUpdateUtc"]) is { } headers ? Json(headers)
    : NoDate(updatedAfter));

// A JSON string: the base64 of a zip whose entries each hold a JSON array of at most statisticsPerFile statistics.
secured.MapGet("red/compressed", (string? statisticsEditionId, string? updatedAfter, int? statisticsPerFile) =>
{
    if (Edition(statisticsEditionId) is not { } edition)
    {
        return UnknownEdition(statisticsEditionId);
    }

    if (UpdatedAfter(edition, updatedAfter, s => s["statisticHeader"]?["lastUpdateUtc"]) is not { } updated)
    {
        return NoDate(updatedAfter);
    }

    var files = updated.Chunk(statisticsPerFile > 0 ? statisticsPerFile.Value : Math.Max(updated.Count, 1))
        .Select((chunk, i) => ($"statistics_{i + 1}.json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(chunk))));
    return Json(Convert.ToBase64String(Zip(files)));
});

// The statistics of the edition asked for (all without one); null for an edition the data lacks.
List<JsonNode>? Edition(string? editionId)
{
    var all = Items("statistics").ToList();
    var edition = all.Where(s => Is(s["statisticsDescription"]?["editionRed"]?["identification"], editionId)).ToList();
    return string.IsNullOrEmpty(editionId) ? all : edition.Count > 0 ? edition : null;
}

// ---- Services API (reads carry no token)
var services = app.MapGroup("/services/api/v1");

services.MapGet("lastupdates", (string? applicationIds) =>
{
    var ids = applicationIds?.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
        ?? new[] { "translations", "icons", "documents" }.SelectMany(Items).Select(i => (string)i["applicationId"]!).Distinct().ToArray();
    return Json(ids.Select(id => new
    {
        applicationId = id,
        document = Of("documents", id).Max(d => Date(d["lastUpdate"])),
        icon = Of("icons", id).Max(i => Date(i["lastUpdate"])),
        translation = Of("translations", id).Max(t => Date(t["lastUpdate"]))
    }));
});

services.MapGet("translations/{applicationId}", (string applicationId, string? updatedAfter) =>
    UpdatedAfter(Of("translations", applicationId), updatedAfter, t => t["lastUpdate"]) is { } translations ? Json(translations) : NoDate(updatedAfter));

services.MapGet("documents/{applicationId}", (string applicationId, string? language, string? updatedAfter) =>
    UpdatedAfter(Of("documents", applicationId).Where(d => string.IsNullOrEmpty(language) || Is(d["language"], language)), updatedAfter, d => d["lastUpdate"]) is { } documents
        ? Json(documents)
        : NoDate(updatedAfter));

// The document's zip: the files of its folder Documents/<key>_<language>_<version>/, paths relative to it.
services.MapGet("documents/{applicationId}/{key}/{language}/{version}", (string applicationId, string key, string language, string version) =>
{
    var folder = Path.Combine(dataFolder, "Documents", $"{key}_{language}_{version}");
    var listed = Of("documents", applicationId).Any(d => Is(d["key"], key) && Is(d["language"], language) && Is(d["version"], version));
    if (!listed || !Directory.Exists(folder))
    {
        return Results.NotFound();
    }

    var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Order(StringComparer.Ordinal)
        .Select(f => (Path.GetRelativePath(folder, f).Replace('\\', '/'), File.ReadAllBytes(f)));
    return Results.Bytes(Zip(files), "application/zip");
});

// The icons' zip: "icons.json", a JSON array of the icon entries without their binaries, and one entry per icon named
// "<key>_<resolution>.<extension>" (the extension is the media type's subtype up to any "+": svg, png) holding its binary.
services.MapGet("icons/{applicationId}/packed", (string applicationId, string? updatedAfter, string? resolution) =>
{
    var matching = Of("icons", applicationId).Where(i => string.IsNullOrEmpty(resolution) || Is(i["resolution"], resolution));
    if (UpdatedAfter(matching, updatedAfter, i => i["lastUpdate"]) is not { } icons)
    {
        return NoDate(updatedAfter);
    }

    var binaries = icons.Select(i => ($"{(string)i["key"]!}_{(string)i["resolution"]!}.{((string)i["mediaType"]!).Split('/')[1].Split('+')[0]}",
        Convert.FromBase64String((string)i["iconBinary"]!)));
    var entries = icons.Select(i => i.AsObject().Where(p => p.Key != "iconBinary").ToDictionary(p => p.Key, p => p.Value));
    return Results.Bytes(Zip(binaries.Prepend(("icons.json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(entries))))), "application/zip");
});

// The display name of each user (the token's oid): newDisplayName, or without it the token's name claim (B2C's after a
// profile edit); until patched, the token's name.
var displayNames = new ConcurrentDictionary<string, string?>();

services.MapPatch("me/displayname", (HttpRequest request, string? newDisplayName) =>
{
    if (Token(request) is not { } token)
    {
        return Results.Unauthorized();
    }

    displayNames[(string)token["oid"]!] = string.IsNullOrEmpty(newDisplayName) ? (string?)token["name"] : newDisplayName;
    return Results.NoContent();
});

services.MapGet("me", (HttpRequest request) => Token(request) is not { } token ? Results.Unauthorized() : Json(new
{
    tokenInfo = new
    {
        oid = (string?)token["oid"], scopes = ((string?)token["scp"])?.Split(' '),
        expirationTimeUtc = DateTimeOffset.FromUnixTimeSeconds((long)token["exp"]!).UtcDateTime
    },
    activeDirectoryUser = new { objectId = (string?)token["oid"], displayName = displayNames.GetValueOrDefault((string)token["oid"]!, (string?)token["name"]) }
}));

app.Run();

static IResult Json(object? value) => Results.Text(JsonSerializer.Serialize(value), "application/json", Encoding.UTF8);

static IResult NoDate(string? text) => Results.BadRequest($"updatedAfter '{text}' is no date");

static IResult UnknownEdition(string? editionId) => Results.NotFound($"statistics edition '{editionId}' is unknown");

static bool Is(JsonNode? node, string? value) => string.Equals((string?)node, value, StringComparison.OrdinalIgnoreCase);

static DateTime? Date(JsonNode? node) =>
    node is null ? null : DateTime.Parse((string)node!, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

// The items dated after updatedAfter (all without it); null when updatedAfter is no date.
static List<JsonNode>? UpdatedAfter(IEnumerable<JsonNode> items, string? updatedAfter, Func<JsonNode, JsonNode?> date)
{
    if (string.IsNullOrEmpty(updatedAfter))
    {
        return items.ToList();
    }

    return DateTime.TryParse(updatedAfter, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var after)
        ? items.Where(i => Date(date(i)) > after).ToList()
        : null;
}

static bool HasBearerToken(HttpRequest request)
{
    var authorization = request.Headers.Authorization.ToString();
    return authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && authorization[7..].Trim().Length > 0;
}

// The claims of the request's bearer token (a JWT); null without one.
static JsonNode? Token(HttpRequest request) =>
    HasBearerToken(request) ? JsonNode.Parse(Base64Url.DecodeFromChars(request.Headers.Authorization.ToString()[7..].Trim().Split('.')[1])) : null;

static byte[] Zip(IEnumerable<(string Name, byte[] Content)> files)
{
    using var buffer = new MemoryStream();
    using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
    {
        foreach (var (name, content) in files)
        {
            using var entry = zip.CreateEntry(name).Open();
            entry.Write(content);
        }
    }

    return buffer.ToArray();
}

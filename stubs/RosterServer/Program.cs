// STAND-IN for the vendor's hosted roster server (https://{ServerName}/webmanager/roster/remoteroster.aspx).
// The real server cannot be had; this small app answers the calls the window and the importer make:
//   POST form action=GetCampuses          -> XML, one <Campus CampusId LocalId StateId Name/> per line of the campus file
//   POST form action=EmptyFile|LocalError -> XML answer; the notice is kept in the received folder
//   POST multipart ?action=LoadUsers | ?action=LoadRoster&importer=NAME -> the uploaded file kept in the received folder
// Every call needs the Basic credentials the app was started with (401 otherwise).
// Start: dotnet run --project stubs/RosterServer -- --urls https://localhost:8443 --User U --Password P
//        --Campuses campuses.csv --Received folder --Kestrel:Certificates:Default:Path cert.pfx
//        --Kestrel:Certificates:Default:Password PW
// The campus file has one campus a line: CampusId,LocalId,StateId,Name
using System.Security;
using System.Text;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

string user = app.Configuration["User"];
string password = app.Configuration["Password"];
string campusFile = app.Configuration["Campuses"];
string received = app.Configuration["Received"];
Directory.CreateDirectory(received);
int count = 0;

string Keep(string name, byte[] content)
{
    string path = Path.Combine(received, $"{Interlocked.Increment(ref count):D4}-{name}");
    File.WriteAllBytes(path, content);
    return path;
}

bool Authorized(HttpRequest request)
{
    string header = request.Headers.Authorization.ToString();
    if (!header.StartsWith("Basic ")) return false;
    string given = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
    return given == user + ":" + password;
}

app.MapPost("/webmanager/roster/remoteroster.aspx", async (HttpRequest request) =>
{
    if (!Authorized(request))
        return Results.Text("Unauthorized", statusCode: 401);

    string action = request.Query["action"];
    if (action == "LoadUsers" || action == "LoadRoster")
    {
        var form = await request.ReadFormAsync();
        string importer = request.Query["importer"];
        foreach (var file in form.Files)
        {
            using var buffer = new MemoryStream();
            await file.CopyToAsync(buffer);
            Keep($"{action}{(string.IsNullOrEmpty(importer) ? "" : "-" + importer)}-{Path.GetFileName(file.FileName)}", buffer.ToArray());
        }
        return Results.Text("<Result Status=\"OK\" />", "text/xml");
    }

    var fields = await request.ReadFormAsync();
    action = fields["action"];
    switch (action)
    {
        case "GetCampuses":
            var xml = new StringBuilder("<Campuses>");
            foreach (string line in File.ReadAllLines(campusFile).Where(l => l.Trim().Length > 0))
            {
                string[] p = line.Split(',');
                xml.Append($"<Campus CampusId=\"{SecurityElement.Escape(p[0].Trim())}\" LocalId=\"{SecurityElement.Escape(p[1].Trim())}\" StateId=\"{SecurityElement.Escape(p[2].Trim())}\" Name=\"{SecurityElement.Escape(p[3].Trim())}\" />");
            }
            xml.Append("</Campuses>");
            return Results.Text(xml.ToString(), "text/xml");
        case "EmptyFile":
        case "LocalError":
            var notice = new StringBuilder();
            foreach (var field in fields)
                notice.AppendLine($"{field.Key}={field.Value}");
            Keep($"{action}.txt", Encoding.UTF8.GetBytes(notice.ToString()));
            return Results.Text($"<Result Status=\"OK\" Action=\"{action}\" />", "text/xml");
        default:
            return Results.Text("<Result Status=\"Error\" Reason=\"Unknown action\" />", "text/xml", statusCode: 400);
    }
});

app.Run();

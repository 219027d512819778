// Stand-in for the three outside web services that PrileNex calls over HTTPS: the external-address
// service (www.ipservice.example), FreeMyIP (freemyip.com) and YDNS (ydns.io). It listens on 127.0.0.1:443.
// Arguments: the accounts file (one "type domain token-or-user:password" per line), certificate PEM, key PEM.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

// Serves three endpoints: an echo of the caller's IPv4 address, a token-checked update that
// records the caller's address, and a Basic-auth update that records the supplied ip, keeping each
// domain's latest address under a lock.
var contas = File.ReadAllLines(args[0]).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(c => c.Length == 3).ToList();
var enderecos = new Dictionary<string, string>();
var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 443, l => l.UseHttps(X509Certificate2.CreateFromPemFile(args[1], args[2]))));
var app = builder.Build();

string Chamador(HttpContext c) => c.Connection.RemoteIpAddress!.MapToIPv4().ToString();
void Gravar(string dominio, string ip)
{
    lock (enderecos) enderecos[dominio] = ip;
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {dominio} = {ip}");
}

app.MapGet("/info/index.php", Chamador);

app.MapGet("/update", (HttpContext c, string? token, string? domain, string? verbose) =>
{
    if (!contas.Any(k => k[0] == "FREEMYIP" && k[1] == domain && k[2] == token)) return "ERROR";
    var ip = Chamador(c);
    Gravar(domain!, ip);
    return verbose == "yes" ? $"OK\n{ip} {domain}" : "OK";
});

app.MapGet("/api/v1/update/", (HttpContext c, string? host, string? ip) =>
{
    var cabecalho = c.Request.Headers.Authorization.ToString();
    var bytes = new byte[cabecalho.Length];
    var logon = cabecalho.StartsWith("Basic ") && Convert.TryFromBase64String(cabecalho[6..], bytes, out var n) ? Encoding.UTF8.GetString(bytes, 0, n) : "";
    var hosts = contas.Where(k => k[0] == "YDNS" && k[2] == logon).Select(k => k[1]).ToList();
    if (hosts.Count == 0) return Results.Text("unauthorized", statusCode: 401);
    if (!hosts.Contains(host ?? "")) return Results.Text("host not found", statusCode: 404);
    Gravar(host!, ip ?? "");
    return Results.Text("good " + ip);
});

app.Run();

// Stand-in for the vendor's servers, for trying the Download Manager on this machine:
//  - the ESD entitlement SOAP service (both the "Reg" and the "Backup" endpoint): createAppSession and
//    getURLEncryption, the two operations the program calls;
//  - the download server: spb_releases.xml and the media files of the data folder.
// Start: dotnet run --project stubs/EsdServer -- --port 8080 --account user:password [--account ...] [--data folder]
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

int port = 8080;
string dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
Dictionary<string, string> accounts = new Dictionary<string, string>();
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--port":
            port = int.Parse(args[i + 1]);
            break;
        case "--data":
            dataFolder = Path.GetFullPath(args[i + 1]);
            break;
        case "--account":
            string[] account = args[i + 1].Split(':', 2);
            accounts[account[0]] = account.Length > 1 ? account[1] : string.Empty;
            break;
        default:
            Console.Error.WriteLine("unknown option " + args[i]);
            return 2;
    }
}
if (accounts.Count == 0)
{
    Console.Error.WriteLine("usage: EsdServer --port 8080 --account user:password [--account ...] [--data folder]");
    return 2;
}

EsdServer server = new EsdServer(port, dataFolder, accounts);
server.Run();
return 0;

class EsdServer
{
    // Session tokens of createAppSession, and the file tokens of getURLEncryption with their expiry.
    private readonly ConcurrentDictionary<string, bool> sessions = new ConcurrentDictionary<string, bool>();
    private readonly ConcurrentDictionary<string, DateTime> fileTokens = new ConcurrentDictionary<string, DateTime>();
    private readonly int port;
    private readonly string dataFolder;
    private readonly Dictionary<string, string> accounts;

    public EsdServer(int port, string dataFolder, Dictionary<string, string> accounts)
    {
        this.port = port;
        this.dataFolder = dataFolder;
        this.accounts = accounts;
    }

    public void Run()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        // The download server asks for the account (Basic); the service and the file route check tokens.
        listener.AuthenticationSchemeSelectorDelegate = request =>
            request.Url.AbsolutePath.StartsWith("/downloads/") ? AuthenticationSchemes.Basic : AuthenticationSchemes.Anonymous;
        listener.Start();
        Console.WriteLine("EsdServer on http://127.0.0.1:" + port + "/ serving " + dataFolder);
        while (true)
        {
            HttpListenerContext context = listener.GetContextAsync().Result;
            Task.Run(() => Handle(context));
        }
    }

    private void Handle(HttpListenerContext context)
    {
        try
        {
            string path = context.Request.Url.AbsolutePath;
            Console.WriteLine(context.Request.HttpMethod + " " + path);
            if (context.Request.HttpMethod == "POST")
            {
                HandleSoap(context);
            }
            else if (path.StartsWith("/downloads/"))
            {
                HttpListenerBasicIdentity identity = context.User?.Identity as HttpListenerBasicIdentity;
                string password;
                if (identity == null || !accounts.TryGetValue(identity.Name, out password) || password != identity.Password)
                {
                    Reply(context, 401, "text/plain", Encoding.UTF8.GetBytes("unknown account"));
                    return;
                }
                ServeFile(context, path.Substring("/downloads/".Length));
            }
            else if (path.StartsWith("/files/"))
            {
                string rest = path.Substring("/files/".Length);
                int slash = rest.IndexOf('/');
                DateTime expiry;
                if (slash < 0 || !fileTokens.TryGetValue(rest.Substring(0, slash), out expiry) || expiry < DateTime.UtcNow)
                {
                    Reply(context, 403, "text/plain", Encoding.UTF8.GetBytes("invalid or expired download token"));
                    return;
                }
                ServeFile(context, rest.Substring(slash + 1));
            }
            else
            {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
        }
    }

    private void ServeFile(HttpListenerContext context, string relativePath)
    {
        string[] parts = relativePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
        string file = Path.GetFullPath(Path.Combine(dataFolder, Path.Combine(parts.Select(Uri.UnescapeDataString).ToArray())));
        if (!file.StartsWith(Path.GetFullPath(dataFolder)) || !File.Exists(file))
        {
            Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            return;
        }
        Reply(context, 200, file.EndsWith(".xml") ? "text/xml" : "application/octet-stream", File.ReadAllBytes(file));
    }

    private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = contentType;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    // SOAP 1.1 (basicHttpBinding). The request wrapper names the operation; the answer uses its namespace.
    private void HandleSoap(HttpListenerContext context)
    {
        XDocument request = XDocument.Load(context.Request.InputStream);
        XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        XElement wrapper = request.Root.Element(soap + "Body").Elements().First();
        XNamespace ns = wrapper.Name.Namespace;
        XElement answer;
        switch (wrapper.Name.LocalName)
        {
            case "createAppSessionReq":
                answer = CreateAppSession(wrapper, ns);
                break;
            case "getURLEncryptionReq":
                answer = GetURLEncryption(wrapper, ns, context.Request.Url);
                break;
            default:
                throw new NotSupportedException("operation not served by the stand-in: " + wrapper.Name.LocalName);
        }
        XDocument envelope = new XDocument(new XElement(soap + "Envelope",
            new XAttribute(XNamespace.Xmlns + "s", soap.NamespaceName),
            new XElement(soap + "Body", answer)));
        Reply(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting)));
    }

    private static string Child(XElement parent, string name)
    {
        return parent.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value ?? string.Empty;
    }

    private XElement CreateAppSession(XElement wrapper, XNamespace ns)
    {
        string loginId = Child(wrapper, "loginId");
        string password;
        if (accounts.TryGetValue(loginId, out password) && password == Child(wrapper, "password"))
        {
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            sessions[token] = true;
            return new XElement(ns + "createAppSessionRes",
                new XElement("success", "true"), new XElement("errCode", "0"),
                new XElement("message", "session created"), new XElement("authenticationToken", token));
        }
        return new XElement(ns + "createAppSessionRes",
            new XElement("success", "false"), new XElement("errCode", "701"),
            new XElement("message", "Invalid login ID or password."), new XElement("authenticationToken", string.Empty));
    }

    // For each URLInfo, a URL of the file route; the program inserts each file name right after its last '/'.
    private XElement GetURLEncryption(XElement wrapper, XNamespace ns, Uri requestUrl)
    {
        if (!sessions.ContainsKey(Child(wrapper, "authenticationToken")))
        {
            return new XElement(ns + "getURLEncryptionRes",
                new XElement("success", "false"), new XElement("errCode", "701"),
                new XElement("message", "Invalid authentication token."));
        }
        XElement answer = new XElement(ns + "getURLEncryptionRes",
            new XElement("success", "true"), new XElement("errCode", "0"), new XElement("message", "ok"));
        foreach (XElement urlInfo in wrapper.Elements().Where(e => e.Name.LocalName == "urlList"))
        {
            long timeToLive;
            if (!long.TryParse(Child(urlInfo, "timeToLive"), out timeToLive))
            {
                timeToLive = 1200000;
            }
            string fileToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            fileTokens[fileToken] = DateTime.UtcNow.AddMilliseconds(timeToLive);
            string folder = Child(urlInfo, "url").Trim('/');
            string encryptedUrl = "http://" + requestUrl.Authority + "/files/" + fileToken + "/" + folder + (folder.Length > 0 ? "/" : string.Empty);
            answer.Add(new XElement("urlList",
                new XElement("url", Child(urlInfo, "url")),
                new XElement("timeToLive", timeToLive.ToString()),
                new XElement("encrpytedUrl", encryptedUrl),
                new XElement("message", string.Empty),
                new XElement("errCode", "0")));
        }
        return answer;
    }
}

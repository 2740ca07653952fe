// Stand-in for the maker's licence and update server, which cannot be had here: it answers
// Reg-Tuner's process.php and the update download on 127.0.0.1. As a licence server's stand-in it
// grants nothing: every trial and every key is refused.
//
// dotnet run --project stubs/ProcessServer -- <port> <newest version> <support phone> <support e-mail> <update file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

if (args.Length < 5)
{
    Console.Error.WriteLine("usage: ProcessServer <port> <newest version> <support phone> <support e-mail> <update file>");
    return 1;
}
string port = args[0], newestVersion = args[1], tollfree = args[2], email = args[3], updateFile = args[4];

HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("Listening on http://127.0.0.1:" + port + "/process/");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    try
    {
        string page = context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
        byte[] body = null;
        if (page == "process.php")
        {
            Dictionary<string, string> form = Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
            form.TryGetValue("type", out string type);
            string answer = type switch
            {
                "activateTrial" => "{\"result\":\"0\"}",
                "validateKey" => "{\"result\":\"-5\"}",
                "getUpdate" => IsOlder(form.GetValueOrDefault("version", ""), newestVersion) ? "2" : "0",
                "sendUpdateInfo" => "1",
                "tollfree" => JsonSerializer.Serialize(new Dictionary<string, string> { ["tollfree"] = tollfree, ["email"] = email }),
                _ => null
            };
            body = answer == null ? null : Encoding.UTF8.GetBytes(answer);
        }
        else if (page == "redirectPage.php" && context.Request.QueryString["action"] == "Headerdownload" && context.Request.QueryString["software"] == "Reg-Tuner")
            body = File.ReadAllBytes(updateFile);

        Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + (body == null ? " -> 404" : " -> 200"));
        context.Response.StatusCode = body == null ? 404 : 200;
        if (body != null)
            context.Response.OutputStream.Write(body, 0, body.Length);
    }
    catch (Exception ex)
    {
        Console.Error.WriteLine(ex.Message);
        context.Response.StatusCode = 500;
    }
    context.Response.Close();
}

// The program sends its form data unencoded; a '+' or '%' escape is read as a form would be.
static Dictionary<string, string> Parse(string formData)
{
    Dictionary<string, string> form = new Dictionary<string, string>();
    foreach (string pair in formData.Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        int equals = pair.IndexOf('=');
        form[WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals))] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
    }
    return form;
}

// The program sends its version as a number, with the current culture's decimal separator, e.g. "2,5".
static bool IsOlder(string version, string newest)
{
    return double.TryParse(version.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double sent)
        && double.TryParse(newest.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double latest) && sent < latest;
}

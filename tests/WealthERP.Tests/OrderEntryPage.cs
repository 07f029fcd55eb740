/*
 * Drives the order entry page of one deployed test app over HTTP. It reads that app's SQLite
 * database through the sqlite3 tool, under the folder named by WEALTHERP_SITES. The HttpClient's
 * default handler keeps cookies, and that ties all posts to one server session.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

namespace WealthERP.Tests;

// One browser session on a test app's page: posts the hidden inputs of the last response, the fields and the button
public class OrderEntryPage
{
    private readonly HttpClient oClient = new HttpClient();
    private readonly string strApp, strUrl;
    public string Html;

    public OrderEntryPage(string strApp)
    {
        this.strApp = strApp;
        strUrl = "http://127.0.0.1:8090/" + strApp + "/";
        // Loading the page first gives the first Post its hidden inputs.
        Html = oClient.GetStringAsync(strUrl + "MF/frmOrderEntry.aspx").Result;
    }

    public string Get(string strPath) => oClient.GetStringAsync(strUrl + strPath).Result;

    public OrderEntryPage Post(params string[][] arFieldLists)
    {
        // The hidden inputs of the last response are posted back. Field lists are name/value pairs
        // applied in order, so a later list overrides: Purchase and then txtAmount 100 posts 100.
        Dictionary<string, string> dictForm = Regex.Matches(Html, "<input type=\"hidden\"[^>]*>")
            .ToDictionary(m => Attribute(m.Value, "name"), m => Attribute(m.Value, "value"));
        foreach (string[] arFields in arFieldLists)
        {
            for (int i = 0; i < arFields.Length; i += 2)
            {
                dictForm[arFields[i]] = arFields[i + 1];
            }
        }
        Html = oClient.PostAsync(strUrl + "MF/frmOrderEntry.aspx", new FormUrlEncodedContent(dictForm)).Result
            .Content.ReadAsStringAsync().Result;
        return this;
    }

    /// <summary>
    /// A missing attribute yields an empty string.
    /// </summary>
    private static string Attribute(string strTag, string strName) =>
        WebUtility.HtmlDecode(Regex.Match(strTag, " " + strName + "=\"([^\"]*)\"").Groups[1].Value);

    public string Message => Text("divErrMessage");

    public string Tag(string strId) => Regex.Match(Html, "<[^>]* id=\"" + strId + "\"[^>]*>").Value;

    public string Value(string strId) => Attribute(Tag(strId), "value");

    /// <summary>
    /// Captures only the text before the element's first child tag.
    /// </summary>
    public string Text(string strId) =>
        WebUtility.HtmlDecode(Regex.Match(Html, " id=\"" + strId + "\"[^>]*>([^<]*)<").Groups[1].Value);

    // A query on the app's database, by the sqlite3 command
    public string Sql(string strQuery)
    {
        using Process oProcess = Process.Start(new ProcessStartInfo("sqlite3", new[] {
            Environment.GetEnvironmentVariable("WEALTHERP_SITES") + "/" + strApp + "/App_Data/WealthERP.db", strQuery })
            { RedirectStandardOutput = true })!;
        // sqlite3 prints one row per line with columns joined by |, and the tests compare against
        // that form.
        return oProcess.StandardOutput.ReadToEnd().Trim();
    }

    public string Msg(string strMsgCode) => Sql("SELECT sMsgText FROM MSG_MASTER WHERE sMsgCode = '" + strMsgCode + "'");
}

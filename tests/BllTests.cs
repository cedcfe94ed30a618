/*
 * Integration tests call Terminal.ashx on a local server, sending chosen Cookie headers and
 * checking the JSON body and Set-Cookie header. A known machine id gets its data from the service
 * and has it written to entity.* cookies. An unknown id gets null. Cookies that already hold the
 * data are echoed back. ReponseModelBll parsing is tested directly.
 */
using System.IO;
using System.Net;
using System.Text;
using CalroVio.Bll;
using Xunit;

// Jobs 1 and 2 run in the example app (run.sh test starts it and the AutoAffairs stub).
public class BllTests
{
    static string Get(string query, string cookie, out string setCookie)
    {
        var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/Terminal.ashx" + query);
        request.Headers[HttpRequestHeader.Cookie] = cookie;
        using (var response = request.GetResponse())
        using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            // Falls back to "" when there is no Set-Cookie header, so Contains and DoesNotContain
            // checks never see null.
            setCookie = response.Headers[HttpResponseHeader.SetCookie] ?? "";
            return reader.ReadToEnd();
        }
    }

    [Fact]
    public void TerminalInitInfoComesFromServiceAndIsWrittenToCookies()
    {
        string setCookie;
        var body = Get("", "entity.machine_identi=QJ-0002", out setCookie);
        Assert.Contains("\"area_name\":\"曲靖市\"", body);
        Assert.Contains("\"device_color\":\"red\"", body);
        Assert.Contains("entity.area_code=530300", setCookie);
        // WebUtility.UrlEncode emits uppercase hex escapes (such as %E6), while the server's
        // HttpUtility.UrlEncode emits lowercase ones, so ToLower makes the two match.
        Assert.Contains("entity.area_name=" + WebUtility.UrlEncode("曲靖市").ToLower(), setCookie);
    }

    [Fact]
    public void UnknownMachineGivesNullAndNoCookie()
    {
        string setCookie;
        // The body is the JSON text null, and no entity cookie is written for an unknown machine.
        Assert.Equal("null", Get("", "entity.machine_identi=NOPE", out setCookie));
        Assert.DoesNotContain("entity.", setCookie);
    }

    [Fact]
    public void CookiesAlreadySetAreUsedWithoutTheService()
    {
        string setCookie;
        // NOPE is unknown to the service, yet the body carries the cookie values, so the handler
        // must be reading the cookies instead of the service.
        var body = Get("", "entity.machine_identi=NOPE; entity.area_code=530400; entity.area_name=" + WebUtility.UrlEncode("玉溪市") + "; entity.device_state=2", out setCookie);
        Assert.Contains("\"machine_identi\":\"NOPE\",\"area_code\":\"530400\",\"area_name\":\"玉溪市\",\"device_state\":2", body);
        Assert.Contains("entity.device_state=2", setCookie);
    }

    [Fact]
    public void AreaNameIsLookedUpAndFallsBackForUnknownCode()
    {
        string setCookie;
        Assert.Equal("\"曲靖市\"", Get("?areacode=530300", null, out setCookie));
        // 999999 has no area in the service data, so the handler falls back to 昆明市.
        Assert.Equal("\"昆明市\"", Get("?areacode=999999", null, out setCookie));
    }

    [Fact]
    public void RepliesAreParsed()
    {
        var bll = new ReponseModelBll();
        Assert.Equal(1, bll.ParseJsonResult("{\"State\":1,\"Obj\":{\"area_code\":\"530100\"}}").State);
        Assert.True(bll.ParseJsonResult2("{\"Result\":true,\"Data\":{}}").Result);
    }

    [Theory]
    [InlineData(" ")]
    [InlineData("{not json")]
    public void BlankOrBadRepliesGiveNull(string json)
    {
        // Both whitespace and malformed JSON must give null rather than throw.
        Assert.Null(new ReponseModelBll().ParseJsonResult(json));
        Assert.Null(new ReponseModelBll().ParseJsonResult2(json));
    }
}

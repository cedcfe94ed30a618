<%@ WebHandler Language="C#" Class="TerminalHandler" %>
using System.Web;
using CalroVio.Bll;
using Newtonsoft.Json;

// Answers GetAreaCodeName for ?areacode=…, else GetTerminalInitInfo's record (or null), as JSON.
public class TerminalHandler : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        var bll = new AreaCodeInfoBll();
        var areaCode = context.Request.QueryString["areacode"];
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.Write(JsonConvert.SerializeObject(areaCode == null ? (object)bll.GetTerminalInitInfo() : bll.GetAreaCodeName(areaCode)));
    }
}

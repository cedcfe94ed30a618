/*
 * Shared helpers for the web app: reading appSettings, reading and writing cookies on the current
 * ASP.NET request, serializing to JSON with a chosen date format, and sending simple HTTP GET and
 * POST calls through WebClient. The cookie helpers go through HttpContext.Current, so they only
 * work while a request is being handled. Each HTTP helper creates its own WebClient for a single
 * call and disposes it afterwards.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVio.Common
{
    public static class Utils
    {
        /// <summary>
        /// 读取 Web.config 的 appSettings
        /// </summary>
        public static string GetWebConfigAppSetting(string key)
        {
            // The AppSettings indexer returns null when the key is absent, so callers must handle
            // null.
            return ConfigurationManager.AppSettings[key];
        }
    }

    public static class Request
    {
        /// <summary>
        /// 读取当前请求的 cookie，值经 URL 解码
        /// </summary>
        public static string GetCookie(string name)
        {
            var cookie = HttpContext.Current.Request.Cookies[name];
            // Returns null when the cookie is missing. Decoding here undoes the UrlEncode in
            // SetCookie, so values with non-ASCII characters survive the round trip.
            return cookie == null ? null : HttpUtility.UrlDecode(cookie.Value);
        }

        /// <summary>
        /// 写入 cookie，值经 URL 编码，minutes 分钟后过期
        /// </summary>
        public static void SetCookie(string name, string value, int minutes)
        {
            // Expiry is counted from local time, so a zero or negative minutes value gives a
            // cookie that has already expired.
            HttpContext.Current.Response.Cookies.Add(new HttpCookie(name, HttpUtility.UrlEncode(value)) { Expires = DateTime.Now.AddMinutes(minutes) });
        }
    }

    public static class JsonHelper
    {
        public static string ToJson(object obj, string dateFormat, Formatting formatting)
        {
            return JsonConvert.SerializeObject(obj, formatting, new IsoDateTimeConverter { DateTimeFormat = dateFormat });
        }
    }

    public static class RequestHelper
    {
        /// <summary>
        /// 以 UTF-8 字节 POST 文本，返回应答文本
        /// </summary>
        public static string HttpPostByte(string url, string data, string contentType)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = contentType;
                // UploadData sends a POST. The reply is decoded as UTF-8 whatever charset the
                // server declares, and an error status throws WebException.
                return Encoding.UTF8.GetString(client.UploadData(url, Encoding.UTF8.GetBytes(data)));
            }
        }
    }

    public static class wphttppost
    {
        public static string Get(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }
    }
}

/*
 * GetTerminalInitInfo builds the terminal's area record from cookies. When the area code or area
 * name cookie is blank, it posts the machine code as JSON to the remote service and replaces the
 * whole record with the one returned. Whatever record results is then written back to cookies, so
 * later calls can skip the remote call. Any failure on the remote path returns null and writes no
 * cookies. GetAreaCodeName queries the service by area code through
 * ReponseModelBll.ParseJsonResult2 and keeps its default name if the lookup fails.
 */
using CalroVio.Common;
using CalroVio.Model;
using Newtonsoft.Json;

namespace CalroVio.Bll
{
    public class AreaCodeInfoBll
    {
        public string ApiUrlAddress = Utils.GetWebConfigAppSetting("ApiUrlAddress");

        /// <summary>
        /// Read from the cookie when the instance is created; it fills the record's machine_identi
        /// and is also the only parameter sent to the remote lookup.
        /// </summary>
        public string machineCode = Request.GetCookie("entity.machine_identi");

        /// <summary>
        /// 连接远程接口，查询服务器缓存中的区域信息
        /// </summary>
        public distinguish_area_new GetTerminalInitInfo()
        {
           
            var areainfo = new distinguish_area_new();
            areainfo.machine_identi = machineCode;

            #region 从cookie中读取相关信息
            areainfo.area_code = Request.GetCookie("entity.area_code");
            areainfo.area_name = Request.GetCookie("entity.area_name");
            // If the cookie is missing or not an integer, TryParse sets d to 0.
            int.TryParse(Request.GetCookie("entity.device_state"), out int d);
            areainfo.device_state = d;
            areainfo.device_color = Request.GetCookie("entity.device_color");
            areainfo.common_activex_versions = Request.GetCookie("entity.common_activex_versions");
            #endregion
            // Only a blank area code or name triggers the remote lookup; the other cookie values
            // are kept as read even if they are empty.
            if (string.IsNullOrWhiteSpace(areainfo.area_code)
                || string.IsNullOrWhiteSpace(areainfo.area_name))
            {
                try
                {
                    #region 参数转jSON
                    var machineIdenti = new { machine_identi = machineCode };
                    var data = JsonHelper.ToJson(machineIdenti, "yyyy-MM-dd HH:mm:ss", Formatting.None);
                    #endregion

                    string json = RequestHelper.HttpPostByte(
                        ApiUrlAddress.Replace("203.0.113.10", "10.221.19.6") +
                        "/AutoAffairs/GetTerminalInitInfo", data, "application/json;charset=UTF-8");

                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        var result = JsonConvert.DeserializeObject<ReponseModel>(json);
                        if (result != null && result.State == ReponseModel.SUCCESS_STATE)
                        {
                            // The payload in Obj is turned back into text and parsed a second time
                            // as the area record, which then replaces the cookie-read record
                            // entirely, including machine_identi.
                            var entity = JsonConvert.DeserializeObject<distinguish_area_new>(result.Obj.ToString());
                            if (entity != null)
                            {
                                areainfo = entity;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }

                    }
                    else
                    {
                        return null;
                    }
                }
                catch (System.Exception)
                {
                    return null;
                }

            }
            #region 将机器地址信息加入到cookie中
            // All five cookies are rewritten on every non-null return, including when the values
            // came from cookies in the first place.
            Request.SetCookie("entity.area_code", areainfo.area_code, 5256000);
            Request.SetCookie("entity.area_name", areainfo.area_name, 5256000);
            Request.SetCookie("entity.device_state", areainfo.device_state.ToString(), 5256000);
            Request.SetCookie("entity.device_color", areainfo.device_color, 5256000);
            Request.SetCookie("entity.common_activex_versions", areainfo.common_activex_versions, 5256000);
            #endregion
            return areainfo;
        }

        /// <summary>
        /// 获取归属地市的名称
        /// </summary>
        public string GetAreaCodeName(string areaCode)
        {

            // This default is returned when the request throws, the envelope is null or not
            // successful, or the payload does not parse.
            string areaName = "昆明市";
            try
            {
                var json = wphttppost.Get(ApiUrlAddress.Replace("203.0.113.10", "10.221.19.6") + "/AutoAffairs/getareainfo?areacode=" + areaCode);
                var obj = new ReponseModelBll().ParseJsonResult2(json);
                if (obj != null && obj.Result)
                {
                    //二次强制转换
                    var example = new { AttributionTypeCode = string.Empty, AttributionTypeName = string.Empty, AttributionTypeParent = string.Empty, AttributionTypeLevel = string.Empty };
                    // The Data payload is parsed against the anonymous example's shape, and only
                    // AttributionTypeName is used from it.
                    var model = JsonConvert.DeserializeAnonymousType(obj.Data.ToString(), example);
                    if (model != null)
                    {
                        areaName = model.AttributionTypeName;
                    }
                }
            }
            catch (System.Exception)
            {
                
            }
            return areaName;
        }
    }
}

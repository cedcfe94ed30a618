/*
 * Both methods turn a remote service's JSON text into a response envelope. They return null for
 * blank input or for text that fails to deserialize, so callers only need a null check. They
 * differ only in the envelope type produced, and GetAreaCodeName uses the second.
 */
using System;
using Newtonsoft.Json;
using CalroVio.Model;

namespace CalroVio.Bll
{
    public class ReponseModelBll
    {
        /// <summary>
        /// 解析远程接口返回的结果
        /// </summary>
        public ReponseModel ParseJsonResult(string json)
        {
            ReponseModel result = null;
            if (!string.IsNullOrWhiteSpace(json))
            {
                try
                {
                    result = JsonConvert.DeserializeObject<ReponseModel>(json);

                }
                catch (Exception)
                {

                }

            }
            return result;
        }

        public ReponseModel2 ParseJsonResult2(string json)
        {
            ReponseModel2 result = null;
            if (!string.IsNullOrWhiteSpace(json))
            {
                try
                {
                    result = JsonConvert.DeserializeObject<ReponseModel2>(json);

                }
                catch (Exception)
                {

                }

            }
            return result;
        }
    }
}

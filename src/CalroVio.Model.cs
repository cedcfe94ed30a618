namespace CalroVio.Model
{
    /// <summary>
    /// 终端区域信息
    /// </summary>
    public class distinguish_area_new
    {
        public string machine_identi { get; set; }
        public string area_code { get; set; }
        public string area_name { get; set; }
        public int device_state { get; set; }
        public string device_color { get; set; }
        public string common_activex_versions { get; set; }
    }

    /// <summary>
    /// 远程接口返回结果，State 等于 SUCCESS_STATE 时 Obj 为数据
    /// </summary>
    public class ReponseModel
    {
        public const int SUCCESS_STATE = 1;
        public int State { get; set; }
        public object Obj { get; set; }
    }

    /// <summary>
    /// 远程接口返回结果，Result 为 true 时 Data 为数据
    /// </summary>
    public class ReponseModel2
    {
        public bool Result { get; set; }
        public object Data { get; set; }
    }
}

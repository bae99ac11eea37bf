/*
 * Holds the application's Chinese user-facing texts as public static fields, grouped by feature.
 * The groups cover run-time units, password dialogs, send and query results, network setting
 * checks, update and certificate files, port mapping, Modbus and Lora limits, and configuration
 * import, export and cloning. The fields are not readonly, so any code can replace a text at run
 * time, and every reader then sees the new value.
 */
namespace 边缘网关lite版配置工具
{
    static public class InnerStrings
    {
        /// <summary>
        /// 设备运行时长相关
        /// </summary>
        public static string DevStateRunTimeDay = "天";
        /// <summary>
        /// Unit words for hours, minutes, seconds and milliseconds, completing the day unit above.
        /// </summary>
        public static string DevStateRunTimeHour = "小时";
        public static string DevStateRunTimeMinute = "分钟";
        public static string DevStateRunTimeSecond = "秒";
        public static string DevStateRunTimeMilliSecond = "毫秒";

        /// <summary>
        /// Title and prompt pairs for the change-password dialog and for a wrong-password dialog
        /// that offers resetting the device.
        /// </summary>
        public static string ChangePasswordTitleChange = "修改密码";
        public static string ChangePasswordNoteChange = "请输入要更改的新密码:";
        public static string ChangePasswordTitleWrong = "密码错误";
        public static string ChangePasswordNoteWrong = "请输入正确的密码,或者重置设备:";

        public static string InnerStringSendOK = "发送成功!";
        public static string InnerStringSendTimeout = "发送超时!";
        public static string InnerStringQueryOK = "查询成功!";
        public static string InnerStringQueryTimeout = "查询超时!";
        public static string InnerStringInputAddressWrong = "请输入正确的地址!";
        public static string InnerStringUpdateCommandSendFinish = "升级指令发送完成!";
        public static string InnerStringRestartCommandOK = "重启指令发送成功!";
        public static string InnerStringRestartCommandTimeout = "重启指令发送超时!";
        /// <summary>
        /// These address errors begin with a colon and name no field themselves.
        /// </summary>
        public static string InnerStringIPAddressError = ":ip地址错误!";
        public static string InnerStringIPAddressEmpty = ":ip地址不能为空!";
        public static string InnerStringSubMaskError = ":子网掩码地址错误!";
        public static string InnerStringGatewayError = ":网关地址错误!";
        public static string InnerStringDNS0Error = ":DNS0地址错误!";
        public static string InnerStringDNS1Error = ":DNS1地址错误!";
        /// <summary>
        /// Valid ports run from 0 to 65535, the range of an unsigned 16-bit number.
        /// </summary>
        public static string InnerStringPortOutRange = "端口必须介于0-65535之间!";
        public static string InnerStringSSIDEmptyError = "SSID不能为空!";
        /// <summary>
        /// The password message asks for at least 8 letters or digits.
        /// </summary>
        public static string InnerStringPasswordLenthError = "密码必须是至少8位的字母或数字!";
        public static string InnerStringUpdateSendComplete = "发送完成";
        public static string InnerStringUpdateConnectSuccess = "本地升级服务端连接成功";
        public static string InnerStringUpdateFileAllSendComplete = "升级文件发送完成";
        public static string InnerStringUpdateFileSelcet = "请选择升级文件";
        /// <summary>
        /// This message asks for an update file whose name ends in "csv".
        /// </summary>
        public static string InnerStringUpdateFileNotRight = "请选择以\"csv\"结尾的升级文件";
        public static string InnerStringUpdateFileNotSelect = "没有选择升级文件";
        public static string InnerStringUpdateStartNote = "开始升级";


        public static string InnerStringPortMapLocalIPRepeatNote = "本地IP存在重复项";
        public static string InnerStringPortMapInnerIPRepeatNote = "内网IP存在重复项";
        public static string InnerStringPortMapIPAddressError = "IP地址存在错误!";

        public static string InnerStringSpiderDeletNoSeleteError = "请勾选需要删除的小模块!";

        /// <summary>
        /// Modbus device addresses must lie between 1 and 254.
        /// </summary>
        public static string InnerStringModbusDeviceAddressOutRangeError = "设备地址需要介于1-254之间!";
        public static string InnerStringModbusRuleOutRangeError = "规则超出范围!";

        public static string InnerStringCertificateFileNotSelect = "没有选择证书文件";
        public static string InnerStringCertificateFileAllSendComplete = "证书文件发送完成";

        public static string InnerStringFolderBrowserDialogSelectFolder = "请选择路径";
        public static string InnerStringConfigurationExprtComplete = "配置文件导出完成";
        public static string InnerStringConfigurationImprtComplete = "配置文件导入完成";
        public static string InnerStringOpenFileDialogSelectFile = "请选择配置文件";
        /// <summary>
        /// An imported configuration directory must contain a .ovpn file.
        /// </summary>
        public static string InnerStringConfigurationDirectoryError = "配置文件目录需要包含.ovpn文件";
        /// <summary>
        /// This text is a heading meant to be followed by the selected items that were not found.
        /// </summary>
        public static string InnerStringConfigurationNoFinded = "配置文件没有下列选中项:";


        public static string InnerStringStrLengthOutOfRange = "字符串长度超范围!";
        public static string InnerStringCollectIntervalOutOfRange = "采集间隔超范围!";




        public static string InnerStringExportCloneComplete = "克隆设备数据成功!";
        public static string InnerStringImportCloneComplete = "导入克隆数据成功!";


        public static string InnerStringPathIsNotIllegal = "路径不合法!";
        public static string InnerStringNullIllegal = "不能输入空字符串!";


        public static string InnerStringAngentLogAcceptComplete = "日志已导出!";


        public static string InnerStringParasOutOfRange = "参数超范围!";

        public static string InnerStringLoraAddrOutOfRange = "地址参数超范围!";
        public static string InnerStringLoraAddrrepeat = "地址参数重复!";



    }
}

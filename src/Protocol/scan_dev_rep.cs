/*
 * Describes a device found by a scan, for display. Setting dev_type decides which network panels
 * apply: the showGPRS and showWifi flags are derived from the type string and announced along with
 * it. Setting endPoint refreshes deviceIP, the host part of the endpoint text. A UDPSocket
 * reference can be stored beside the entry. The remaining fields each store and notify under their
 * own name.
 */
using System;
using System.Linq;

namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// Integer codes start at 0 in declared order, so an unset modelType is M2143.
    /// </summary>
    public enum MODTYPE
    {
        M2143,
        AGIN202,
        AGIN201L,
        Model4G,
        Model5G,
    }

    public class scan_dev_rep : BasePropertyChange
    {
        string _sn;
        string _host_name;
        string _dev_type;
        string _code_version;
        string _sys_version;

        System.Net.EndPoint _endPoint;

        MODTYPE _modelType;
        string _protocolVer;
        string _ipv6;

        bool _showGPRS;
        bool _showWifi;

        /// <summary>
        /// Starts with a fixed default value until a caller assigns another.
        /// </summary>
        string _password = "123456";

        /// <summary>
        /// Matches the fallback branch of dev_type: GPRS shown and WiFi hidden until a type is set.
        /// </summary>
        public scan_dev_rep()
        {
            _showGPRS = true;
            _showWifi = false;
        }

        public string sn
        {
            get { return _sn; }
            set
            {
                _sn = value;
                NotifyPropertyChanged("sn");
            }
        }
        public string host_name
        {
            get { return _host_name; }
            set
            {
                _host_name = value;
                NotifyPropertyChanged("host_name");
            }
        }
        public string dev_type
        {
            get { return _dev_type; }
            set
            {
                // The first match wins. A type containing 8, then one digit or capital letter,
                // then 1L (e.g. "851L") shows WiFi only. Containing 2L in that position ("8A2L")
                // or the text "EDGE-Tool kit-001" shows both. Anything else shows GPRS only.
                _dev_type = value;
                //是无线版
                if (System.Text.RegularExpressions.Regex.IsMatch(_dev_type, "8[0-9A-Z]{1}1L"))
                {
                    _showGPRS = false;
                    _showWifi = true;
                }
                //2L wifi + gprs
                else if ((System.Text.RegularExpressions.Regex.IsMatch(_dev_type, "8[0-9A-Z]{1}2L"))
                    || _dev_type.IndexOf("EDGE-Tool kit-001")>=0)
                {
                    _showGPRS = true;
                    _showWifi = true;

                }
                else
                {
                    _showGPRS = true;
                    _showWifi = false;
                }
                // All three are announced because showGPRS and showWifi are read-only and change
                // only here.
                NotifyPropertyChanged("dev_type");
                NotifyPropertyChanged("showGPRS");
                NotifyPropertyChanged("showWifi");
            }
        }
        public string code_version
        {
            get { return _code_version; }
            set
            {
                _code_version = value;
                NotifyPropertyChanged("code_version");
            }
        }
        public string sys_version
        {
            get { return _sys_version; }
            set
            {
                _sys_version = value;
                NotifyPropertyChanged("sys_version");
            }
        }

        /// <summary>
        /// Stored for callers. This class does not use it and raises no notification when it
        /// changes.
        /// </summary>
        public UDPSocket localUDP { get; set; }

        public System.Net.EndPoint endPoint
        {
            get { return _endPoint; }
            set
            {
                _endPoint = value;
                // Announces deviceIP, which is derived from the endpoint; endPoint itself raises
                // no notification.
                NotifyPropertyChanged("deviceIP");
            }
        }

        /// <summary>
        /// 仅用于ipv4、和本机连接
        /// </summary>
        public string deviceIP
        {
            get
            {
                return _endPoint == null?"": new string(_endPoint.ToString().TakeWhile(a => a != ':').ToArray());
            }
        }
        public string password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("password");
            }
        }

        public MODTYPE modelType
        {
            get { return _modelType; }
            set
            {
                _modelType = value;
                NotifyPropertyChanged("modelType");
            }
        }
        public string protocolVer
        {
            get { return _protocolVer; }
            set
            {
                _protocolVer = value;
                NotifyPropertyChanged("protocolVer");
            }
        }

        public string ipv6
        {
            get { return _ipv6; }
            set
            {
                _ipv6 = value;
                NotifyPropertyChanged("ipv6");
            }
        }

        public bool showGPRS
        {
            get { return _showGPRS; }
        }

        public bool showWifi
        {
            get { return _showWifi; }
        }
    }
}

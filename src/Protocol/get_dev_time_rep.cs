/*
 * Device time reply that keeps the device clock as an offset from the PC clock rather than as a
 * fixed value, so local_time keeps moving forward alongside pc_time. Both are computed from the
 * current time, and only refreshTime raises their notifications, so it has to be called for bound
 * readers to see new values. The time zone, NTP flag and server list are plain fields, with
 * NTPServer as a space-joined text form of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace 边缘网关lite版配置工具.Protocol
{
    public class get_dev_time_rep : BasePropertyChange
    {
        private TimeSpan? _deviceTimeSpan;
        private string _time_zone;
        private int _ntp_enable;
        private System.Collections.Generic.List<string> _ntp_server;

        public void refreshTime()
        {
            NotifyPropertyChanged("pc_time");
            NotifyPropertyChanged("local_time");
        }

        /// <summary>
        /// Writing stores the device time minus DateTime.Now and ignores null, which keeps any
        /// earlier offset. Reading adds the offset back to the current time. For example, a device
        /// reading of 10:00:05 taken at PC time 10:00:00 reads 10:01:05 a minute later. Null is
        /// returned until a value has been set.
        /// </summary>
        public DateTime? local_time
        {
            set
            {
                if (value.HasValue)
                {
                    _deviceTimeSpan = value.Value - System.DateTime.Now;
                    NotifyPropertyChanged("local_time");
                }
            }
            get
            {
                if (!_deviceTimeSpan.HasValue)
                    return null;
                return System.DateTime.Now + _deviceTimeSpan;
            }
        }


        public System.DateTime pc_time
        {
            get
            {
                return System.DateTime.Now;
            }
        }

        public string time_zone
        {
            set
            {
                _time_zone = value;
                NotifyPropertyChanged("time_zone");
            }
            get
            {
                return _time_zone;
            }
        }

        public int ntp_enable
        {
            set
            {
                _ntp_enable = value;
                NotifyPropertyChanged("ntp_enable");
            }
            get
            {
                return _ntp_enable;
            }
        }

        /// <summary>
        /// Setting the list notifies NTPServer, since that text is built from the same backing
        /// field.
        /// </summary>
        public System.Collections.Generic.List<string> ntp_server
        {
            set
            {
                _ntp_server = value;
                NotifyPropertyChanged("NTPServer");
            }
            get
            {
                return _ntp_server;
            }
        }

        /// <summary>
        /// Joins the list with single spaces, or returns empty when the list is null. Writing
        /// splits on spaces and skips empty entries, so "a  b" gives two servers and "" none.
        /// </summary>
        public string NTPServer
        {
            get
            {
                if (_ntp_server == null)
                    return "";
                return string.Join(" ", _ntp_server);
            }
            set
            {
                _ntp_server = value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }
    }
}

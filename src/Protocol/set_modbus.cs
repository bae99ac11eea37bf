/*
 * Describes register lists for a modbus slave. set_modbus_req holds one slave_address and a
 * collection of RegItem, while get_modbus_rep holds a collection of RegItemFull, which repeats
 * slave_address on every item. Every property notifies through NotifyPropertyChanged. The request
 * and item constructors fill defaults so new objects are ready to edit, whereas get_modbus_rep has
 * none and its reg stays null until assigned. get_modbus_req has no members.
 */
using System.Collections.ObjectModel;

namespace 边缘网关lite版配置工具.Protocol
{
    public class set_modbus_req : BasePropertyChange
    {
        private int _slave_address;
        /// <summary>
        /// 从机地址
        /// </summary>
        public int slave_address
        {
            get
            {
                return _slave_address;
            }
            set
            {
                _slave_address = value;
                NotifyPropertyChanged("slave_address");
            }
        }

        private ObservableCollection<RegItem> _reg;
        public ObservableCollection<RegItem> reg
        {
            get
            {
                return _reg;
            }
            set
            {
                _reg = value;
                NotifyPropertyChanged("reg");
            }
        }

        /// <summary>
        /// Defaults slave_address to 1 and reg to an empty collection, so rows can be added at
        /// once.
        /// </summary>
        public set_modbus_req()
        {
            slave_address = 1;
            reg = new ObservableCollection<RegItem>();
        }
    }

    public class get_modbus_rep : BasePropertyChange
    {
        private int _slave_address;
        /// <summary>
        /// 从机地址
        /// </summary>
        public int slave_address
        {
            get
            {
                return _slave_address;
            }
            set
            {
                _slave_address = value;
                NotifyPropertyChanged("slave_address");
            }
        }

        private ObservableCollection<RegItemFull> _reg;
        /// <summary>
        /// Uses RegItemFull, so each returned row carries its own slave_address instead of sharing
        /// one value as set_modbus_req does.
        /// </summary>
        public ObservableCollection<RegItemFull> reg
        {
            get
            {
                return _reg;
            }
            set
            {
                _reg = value;
                NotifyPropertyChanged("reg");
            }
        }
    }

    /// <summary>
    /// A register row as sent. No setter checks ranges, so any int, zero or negative, is stored as
    /// given for fun_code, start_address and data_len.
    /// </summary>
    public class RegItem : BasePropertyChange
    {
        private string _var_name;
        public string var_name
        {
            get
            {
                return _var_name;
            }
            set
            {
                _var_name = value;
                NotifyPropertyChanged("var_name");
            }
        }
        private int _fun_code;
        public int fun_code
        {
            get
            {
                return _fun_code;
            }
            set
            {
                _fun_code = value;
                NotifyPropertyChanged("fun_code");
            }
        }
        private int _start_address;
        public int start_address
        {
            get
            {
                return _start_address;
            }
            set
            {
                _start_address = value;
                NotifyPropertyChanged("start_address");
            }
        }
        private int _data_len;
        public int data_len
        {
            get
            {
                return _data_len;
            }
            set
            {
                _data_len = value;
                NotifyPropertyChanged("data_len");
            }
        }

        /// <summary>
        /// Sets var_name to empty and fun_code and data_len to 1; start_address stays 0.
        /// </summary>
        public RegItem()
        {
            var_name = "";
            fun_code = 1;
            data_len = 1;
        }
    }
    public class RegItemFull : BasePropertyChange
    {
        private int _slave_address;        
        public int slave_address
        {
            get
            {
                return _slave_address;
            }
            set
            {
                _slave_address = value;
                NotifyPropertyChanged("slave_address");
            }
        }
        /// <summary>
        /// The field initializer and the constructor both yield an empty string, so var_name is not
        /// null unless a caller assigns null.
        /// </summary>
        private string _var_name = "";
        public string var_name
        {
            get
            {
                return _var_name;
            }
            set
            {
                _var_name = value;
                NotifyPropertyChanged("var_name");
            }
        }
        private int _fun_code;
        public int fun_code
        {
            get
            {
                return _fun_code;
            }
            set
            {
                _fun_code = value;
                NotifyPropertyChanged("fun_code");
            }
        }
        private int _start_address;
        public int start_address
        {
            get
            {
                return _start_address;
            }
            set
            {
                _start_address = value;
                NotifyPropertyChanged("start_address");
            }
        }
        private int _data_len;
        public int data_len
        {
            get
            {
                return _data_len;
            }
            set
            {
                _data_len = value;
                NotifyPropertyChanged("data_len");
            }
        }

        /// <summary>
        /// Sets var_name to empty and fun_code to 1 but leaves data_len and slave_address at 0.
        /// This differs from RegItem, which starts data_len at 1.
        /// </summary>
        public RegItemFull()
        {
            var_name = "";
            fun_code = 1;
        }
    }

    public class get_modbus_req
    {
    }
}

/*
 * Serial port settings in three shapes: set_serial_req with constructor defaults, get_serial_rep
 * with the same five notifying properties and no defaults, and get_serial_req, which names two
 * ports as strings. baud_rate is a string in both notifying classes, while the bit settings are
 * ints.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_serial_req : BasePropertyChange
    {
        private string _name;
        private string _baud_rate;
        private int _data_bit;
        private int _check_bit;
        private int _stop_bit;

        /// <summary>
        /// Sets baud_rate to the text 115200, data_bit to 1, and check_bit and stop_bit to 0. No
        /// setter checks ranges, so any integer assigned later is kept as given.
        /// </summary>
        public set_serial_req(string n)
        {
            name = n;
            baud_rate = "115200";
            data_bit = 1;            
            check_bit = 0;
            stop_bit = 0;
        }
        /// <summary>
        /// name comes from the constructor argument and can be replaced later; its setter notifies
        /// like the others.
        /// </summary>
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("name");
            }
        }

        /// <summary>
        /// Stored as text, so any code that needs a number must parse it; an empty or non-numeric
        /// string is accepted as is.
        /// </summary>
        public string baud_rate
        {
            get
            {
                return _baud_rate;
            }
            set
            {
                _baud_rate = value;
                NotifyPropertyChanged("baud_rate");
            }
        }

        public int data_bit
        {
            get
            {
                return _data_bit;
            }
            set
            {
                _data_bit = value;
                NotifyPropertyChanged("data_bit");
            }
        }

        public int check_bit
        {
            get
            {
                return _check_bit;
            }
            set
            {
                _check_bit = value;
                NotifyPropertyChanged("check_bit");
            }
        }

        public int stop_bit
        {
            get
            {
                return _stop_bit;
            }
            set
            {
                _stop_bit = value;
                NotifyPropertyChanged("stop_bit");
            }
        }
    }
    /// <summary>
    /// The reply counterpart with the same fields. Without a constructor, name and baud_rate stay
    /// null until set.
    /// </summary>
    public class get_serial_rep : BasePropertyChange
    {
        private string _name;
        private string _baud_rate;
        private int _data_bit;
        private int _check_bit;
        private int _stop_bit;
        
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("name");
            }
        }

        public string baud_rate
        {
            get
            {
                return _baud_rate;
            }
            set
            {
                _baud_rate = value;
                NotifyPropertyChanged("baud_rate");
            }
        }

        public int data_bit
        {
            get
            {
                return _data_bit;
            }
            set
            {
                _data_bit = value;
                NotifyPropertyChanged("data_bit");
            }
        }

        public int check_bit
        {
            get
            {
                return _check_bit;
            }
            set
            {
                _check_bit = value;
                NotifyPropertyChanged("check_bit");
            }
        }

        public int stop_bit
        {
            get
            {
                return _stop_bit;
            }
            set
            {
                _stop_bit = value;
                NotifyPropertyChanged("stop_bit");
            }
        }
    }
    /// <summary>
    /// Holds two strings and raises no notifications.
    /// </summary>
    public class get_serial_req
    {
        public string rs232 { get; set; }
        public string rs485 { get; set; }
    }
}

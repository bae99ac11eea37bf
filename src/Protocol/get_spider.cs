/*
 * Holds the shapes for spider queries: get_spider_rep with notifying address, type, code and
 * selected; get_spider_req with the first three only; an empty scan_spider_req; and
 * del_spider_req, which lists addresses.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_spider_rep : BasePropertyChange
    {
        private int _address;
        public int address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                NotifyPropertyChanged("address");
            }
        }
        private int _type;
        public int type
        {
            get { return _type; }
            set { _type = value;NotifyPropertyChanged("type"); }
        }
        private string _code;
        public string code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
                NotifyPropertyChanged("code");
            }
        }
        /// <summary>
        /// selected has no counterpart in get_spider_req, so it exists only on the reply side.
        /// </summary>
        private bool _selected;
        public bool selected
        {
            get { return _selected; }
            set { _selected = value; NotifyPropertyChanged("selected"); }
        }
    }
    public class get_spider_req
    {
        public int address { get; set; }
        public int type { get; set; }
        public string code { get; set; }
    }
    public class scan_spider_req
    {
    }
    public class del_spider_req : BasePropertyChange
    {
        /// <summary>
        /// A public field that starts as an empty array rather than null; replacing it raises no
        /// notification, since it has no setter.
        /// </summary>
        public int[] address = new int[] { };
    }
}

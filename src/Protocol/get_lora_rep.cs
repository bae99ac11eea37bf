/*
 * Reply for the radio settings, with the same addr and channel defaults as the request. Here
 * subset is an ObservableCollection<int>, and subsetToString gives a sorted text form of it. Any
 * change to the collection created in the constructor raises notifications for both subset and
 * subsetToString.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace 边缘网关lite版配置工具.Protocol
{
    public class get_lora_rep: BasePropertyChange
    {
        private int _function;
        private int _addr;
        private int _channel;
        private System.Collections.ObjectModel.ObservableCollection<int> _subset;

        public get_lora_rep()
        {
            addr = 0xff;
            channel = 4700;
            subset = new ObservableCollection<int>();
            subset.CollectionChanged += (a, b) => { NotifyPropertyChanged("subset"); NotifyPropertyChanged("subsetToString"); };
        }

        public int function
        {
            set
            {
                _function = value;
                NotifyPropertyChanged("function");
            }
            get
            {
                return _function;
            }
        }

        public int addr
        {
            set
            {
                _addr = value;
                NotifyPropertyChanged("addr");
            }
            get
            {
                return _addr;
            }
        }

        public int channel
        {
            set
            {
                _channel = value;
                NotifyPropertyChanged("channel");
            }
            get
            {
                return _channel;
            }
        }

        /// <summary>
        /// Assigning a new collection also notifies subsetToString, because that text is computed
        /// from whatever subset holds at the time it is read.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<int> subset
        {
            set
            {
                _subset = value;
                NotifyPropertyChanged("subset");
                NotifyPropertyChanged("subsetToString");
            }
            get
            {
                return _subset;
            }
        }

        /// <summary>
        /// Returns an empty string when subset is null or empty. Otherwise it returns the values
        /// sorted ascending and joined by semicolons, so {9, 2, 5} gives "2;5;9". The collection
        /// itself keeps its own order.
        /// </summary>
        public string subsetToString
        {
            get
            {
                if (subset == null || subset.Count == 0)
                    return "";
                return string.Join(";", subset.OrderBy(a=>a));
            }
        }
    }
}

/*
 * Editable request for the radio settings. function, addr and channel are notifying fields. The
 * subset address list is held as AddressItem objects in addrItem so each entry can be edited on
 * its own. Only subset reaches JSON, as a plain list of ints that is read out of and written back
 * into addrItem.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace 边缘网关lite版配置工具.Protocol
{
    public class set_lora_req : BasePropertyChange
    {
        private int _function;
        private int _addr;
        private int _channel;
        private System.Collections.ObjectModel.ObservableCollection<Protocol.AddressItem> _addrItem;


        /// <summary>
        /// Defaults addr to 0xff and channel to 4700. The handler hooked to the new collection
        /// makes every add, remove or clear raise a subset notification.
        /// </summary>
        public set_lora_req()
        {
            addr = 0xff;
            channel = 4700;
            addrItem = new ObservableCollection<AddressItem>();
            addrItem.CollectionChanged += (a, b) => { NotifyPropertyChanged("subset"); };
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
        /// A projection of addrItem. Reading builds a fresh List&lt;int&gt; of each item's addr in
        /// collection order, or returns null when addrItem is null. Writing null is ignored. Any
        /// other value clears addrItem and refills it with one AddressItem per value, keeping
        /// duplicates, so setting [3, 7] leaves two items and reading gives [3, 7] back. JSON
        /// reading replaces the list, since filling the fresh copy the getter returns would be lost.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
        public List<int> subset
        {
            get
            {
                return addrItem?.Select(a=>a.addr).ToList(); 
            }
            set
            {
                if (value == null)
                    return;
                addrItem.Clear();
                foreach(var a in value)
                {
                    addrItem.Add(new AddressItem(){ addr = a });
                }
            }
        }

        /// <summary>
        /// Kept out of JSON so the list is serialized only once, through subset.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<Protocol.AddressItem> addrItem
        {
            set
            {
                _addrItem = value;
                NotifyPropertyChanged("subset");
            }
            get
            {
                return _addrItem;
            }
        }
    }


    public class AddressItem : BasePropertyChange
    {
        private int _addr;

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
    }
}

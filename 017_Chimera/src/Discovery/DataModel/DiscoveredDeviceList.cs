/*
 * Data contract that serializes an observable device collection as a plain array; the KnownType
 * attributes let WSDiscoveredDevice entries round-trip as well as the base type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Chimera.Discovery.DataModel
{
    [DataContract(Name = "DiscoveredDeviceList")]
    [KnownType(typeof(DiscoveredDevice))]                       //make sure we can serialize/deserialize observablecollections of DiscoveredDevice
    [KnownType(typeof(WSDiscovery.WSDiscoveredDevice))]         //make sure we can serialize/deserialize observablecollections of WSDiscoveredDevice
    public class DiscoveredDeviceList 
    {
        protected ObservableCollection<DiscoveredDevice> ItemList_;

        [DataMember]
        public DiscoveredDevice[] Items
        {
            get { 
                return ItemList.ToArray<DiscoveredDevice>();  
            } 
            set
            {
                // Refills the existing collection instead of replacing it, so bindings to ItemList
                // see the changes; a null value throws only after the clear.
                ItemList.Clear();
                foreach (var item in value)
                    ItemList.Add(item);
            }
        }

        public ObservableCollection<DiscoveredDevice> ItemList
        {
            get
            {
                // Created lazily because data-contract deserialization skips constructors.
                if (ItemList_ == null)
                    ItemList_ = new ObservableCollection<DiscoveredDevice>();
                return ItemList_;
            }

        }

        public DiscoveredDeviceList() { }
     }
}

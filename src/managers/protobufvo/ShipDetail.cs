/*
 * Describes one ship entry stored in PlayGame.shipList as one bool and three ints. Its data
 * property resolves shipsn through Proxies.data.ship.GetShip and keeps the result on the instance.
 */
using System;
using ProtoBuf;
using param;

namespace managers.protobufvo {

    [Serializable, ProtoContract(Name = @"ShipDetail")]
    public class ShipDetail : IExtensible {

        [ProtoMember(1, Name = @"isRun", DataFormat = DataFormat.Default)]
        public bool isRun;

        [ProtoMember(2, Name = @"shipsn", DataFormat = DataFormat.Default)]
        public int shipsn;

        [ProtoMember(3, Name = @"boxid", DataFormat = DataFormat.Default)]
        public int boxid;

        [ProtoMember(4, Name = @"roadid", DataFormat = DataFormat.Default)]
        public int roadid;

        /// <summary>
        /// Config lookup cached on first access; it is not serialised.
        /// </summary>
        private Ship _data;
        public Ship data {
            get {
                // Only a non-null result stays cached, so if GetShip returns null the lookup runs
                // again on every access.
                if (_data == null) {
                    // The lookup uses shipsn as it is at first access; changing shipsn later
                    // leaves the earlier Ship cached.
                    _data = Proxies.data.ship.GetShip(shipsn);
                }
                return _data;
            }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

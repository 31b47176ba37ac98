/*
 * Protobuf contract for the waypoint list that RoadProxy.Init decompresses and deserialises;
 * tweenPath is optional and holds positions in route order.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo {
    [Serializable, ProtoContract(Name = @"ShipPathData")]
    public class ShipPathData : IExtensible {

        [ProtoMember(1, IsRequired = false, Name = @"tweenPath", DataFormat = DataFormat.Default)]
        public ShipPathDataPos[] tweenPath;

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

/*
 * Holds one 2D point of a route, serialised by protobuf-net as two optional floats; ShipPathData
 * stores these points in its tweenPath array.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo {
    [Serializable, ProtoContract(Name = @"ShipPathDataPos")]
    public class ShipPathDataPos : IExtensible {

        /// <summary>
        /// Only 2D coordinates are stored; z stays zero.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"x", DataFormat = DataFormat.Default)]
        public float x;

        [ProtoMember(2, IsRequired = false, Name = @"y", DataFormat = DataFormat.Default)]
        public float y;

        /// <summary>
        /// Keeps undeclared tags read from stored data so they are written back unchanged.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

/*
 * Protobuf contract pairing an id with a count, tagged 1 and 2; through IExtensible, fields it
 * does not declare are kept in extensionObject rather than dropped.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo {
    [Serializable, ProtoContract(Name = @"IdNum")]
    public class IdNum : IExtensible {

        [ProtoMember(1, Name = @"id", DataFormat = DataFormat.Default)]
        public int id;

        [ProtoMember(2, Name = @"num", DataFormat = DataFormat.Default)]
        public int num;

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

/*
 * Defines the saved game record that protobuf-net writes and reads by tag number, with ShipDetail
 * entries nested in shipList. When stored data lacks a field, that field keeps its declared
 * initialiser, because protobuf-net runs the constructor before it fills members from the stream.
 * Tags that this contract does not declare are held in the extension object and written back out,
 * so a read followed by a write does not drop them.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace managers.protobufvo {

    /// <summary>
    /// The save record. Tag numbers must never change; some wire names differ from field names,
    /// e.g. fastBeginTime is stored as fastLeftTime.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayGame")]
    public class PlayGame : IExtensible {

        [ProtoMember(1, Name = @"lv", DataFormat = DataFormat.Default)]
        public int lv;

        [ProtoMember(2, Name = @"exp", DataFormat = DataFormat.Default)]
        public int exp;

        [ProtoMember(3, Name = @"value", DataFormat = DataFormat.Default)]
        public double value;

        [ProtoMember(4, Name = @"exponent", DataFormat = DataFormat.Default)]
        public long exponent;

        /// <summary>
        /// The initialiser means this list is never null after construction or a read; an empty
        /// list writes no entries and reads back empty.
        /// </summary>
        [ProtoMember(5, Name = @"shipList", DataFormat = DataFormat.Default)]
        public List<ShipDetail> shipList = new List<ShipDetail>();

        [ProtoMember(6, Name = @"buyDict", DataFormat = DataFormat.Default)]
        public Dictionary<int, int> buyDict = new Dictionary<int, int>();

        /// <summary>
        /// A new save starts at ship 1, which GetUnLockShipId looks up.
        /// </summary>
        [ProtoMember(7, Name = @"maxComboShipId", DataFormat = DataFormat.Default)]
        public int maxComboShipId = 1;

        [ProtoMember(8, Name = @"time", DataFormat = DataFormat.Default)]
        public long time;

        /// <summary>
        /// This field has no initialiser, so a record without this tag reads back with null.
        /// </summary>
        [ProtoMember(9, Name = @"language", DataFormat = DataFormat.Default)]
        public string language;

        /// <summary>
        /// UTC file time when the speed boost began.
        /// </summary>
        [ProtoMember(10, Name = @"fastLeftTime", DataFormat = DataFormat.Default)]
        public long fastBeginTime;

        /// <summary>
        /// Stored under the wire name volume; an absent tag reads back as false.
        /// </summary>
        [ProtoMember(11, Name = @"volume", DataFormat = DataFormat.Default)]
        public bool noVolume;

        /// <summary>
        /// protobuf-net skips a zero value on write, and the initialiser runs before the read, so a
        /// saved step of 0 comes back as 1.
        /// </summary>
        [ProtoMember(12, Name = @"newbieStep", DataFormat = DataFormat.Default)]
        public int newbieStep = 1;

        [ProtoMember(13, Name = @"interBeginTime", DataFormat = DataFormat.Default)]
        public long interBeginTime;

        /// <summary>
        /// UTC file time the sale cooldown counts from.
        /// </summary>
        [ProtoMember(14, Name = @"percentTime", DataFormat = DataFormat.Default)]
        public long onSaleBeginTime;

        [ProtoMember(15, Name = @"onSaleShip", DataFormat = DataFormat.Default)]
        public int onSaleShip;

        [ProtoMember(16, Name = @"percentOff", DataFormat = DataFormat.Default)]
        public float percentOff;

        [ProtoMember(17, Name = @"onSaleRandomNum", DataFormat = DataFormat.Default)]
        public int onSaleRandomNum;

        [ProtoMember(18, Name = @"onSaleAdWatched", DataFormat = DataFormat.Default)]
        public bool onSaleAdWatched;

        [ProtoMember(19, Name = @"signPlat", DataFormat = DataFormat.Default)]
        public string signPlat;

        /// <summary>
        /// Holds tags that this contract does not declare, so they survive a read followed by a
        /// write.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

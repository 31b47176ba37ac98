/*
 * Event sent for player-state changes such as money, ships, levels, runs and the end of the
 * tutorial. Listeners subscribe by these type strings, for example PlatProxy with NEWBIE_END and
 * UPDATE_LV, so each value must stay distinct. Which payload fields are filled depends on the
 * event type.
 */
using com.jallevia.events;
using managers.protobufvo;
using game.ui;
using utils;

namespace managers.events
{
    public class PlayerEvent : com.jallevia.events.Event
    {
        public const string UPDATE_MONEY = "更新票子";
        public const string BUY_SHIP = "买了一个船只";
        public const string UPDATE_FIRST_PRICE = "更新初始船价格";
        public const string ADD_TO_BOX = "增加到box";
        public const string REMOVE_FROM_BOX = "移除从box";
        public const string MERGE_SHIP = "合并船只";
        public const string CHANGE_SEAT = "交换位置";
        public const string BEGIN_RUN = "BeginRun";
        public const string RETURN_RUN = "ReturnRun";
        public const string CHANGE_RUN_SHIP = "跑商的船只变化了";
        public const string UPDATE_LV = "等级变化";
        public const string UPDATE_EXP = "经验变化";
        public const string UNLOCK_NEW_SHIP = "合出来新船只了";
        public const string GIFT_SHIP = "赠送船只";
        public const string GIFT_CHEST = "赠送宝箱";
        public const string RECYCLE_SHIP = "回收船只";
        public const string AD_UPDATE = "广告升级买的船";
        public const string BUSINESS_DONE = "贸易完成";
        public const string SPD_FAST = "速度变快";
        public const string SPD_NORMAL = "速度恢复";
        public const string NEWBIE_END = "新手结束";
        /// <summary>
        /// The constructor sets none of the payload fields, so any field the sender leaves unset
        /// keeps its default of null or 0.
        /// </summary>
        public ShipDetail ship;
        public ShipDetail ship1;
        public int boxid;
        public ShipFactoryBox box;
        public ShipFactoryBox box1;
        public int roadid;
        public int shipsn;
        public Value money;

        public PlayerEvent(string type) : base(type)
        {
        }
    }
}

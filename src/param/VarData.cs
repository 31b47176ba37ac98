/*
 * Economy and timing settings on a component, with helpers that turn a ship id into run, unload
 * and total times, profit, and random appearance values.
 */
using UnityEngine;
using framework.utils;
using utils;

namespace param
{
    [System.Serializable]
    public class VarData : MonoBehaviour
    {
        public Value initMoney;

        public float firstShipMultiply;
        public float bigShipMultiply;
        public float sellPrice;


        public float earnBaceValue;
        public float fullPlus;


        public float firstShipRunTime;
        public float bigShipRunTimeMinus;
        public float stopTimeMultiply;
        public float offlineMultiply;


        public float ShipAppearMinTime;
        public float ShipAppearMaxTime;
        public int ShipAppearMinVar;
        public int ShipAppearMaxVar;
        public float aotoOpenTime;

        public float chestAppearMinTime;
        public float chestAppearMaxTime;
        public float chestExistTime;
        public float chestClickMultiply;
        public int chestClickMaxNum;
        public float chestSpdMultiply;

        public float shipUpgradeOdds;

        public int speedNormal;
        public int speedFast;
        public int fastTime;

        public int interLevel;
        public float interCd;
        public float interOdds;
        public float percentOff;
        public int percentOffLevel;
        public int percentOffCd;

        public float dataVer;

        public float GetRunTime(int shipid)
        {
            if (shipid == 1) {
                return firstShipRunTime;
            }
            else {
                // Each id above 1 shortens the trip by bigShipRunTimeMinus, so firstShipRunTime 10
                // and bigShipRunTimeMinus 0.5 give 9 for ship 3.
                return firstShipRunTime - bigShipRunTimeMinus*(shipid-1);
            }
        }

        public float GetUnloadTime(int shipid)
        {
            return GetRunTime(shipid)*stopTimeMultiply;
        }

        public float GetAllTime(int shipid)
        {
            var runTime = GetRunTime(shipid);
            // The total is trip plus unload, so a run of 9 with stopTimeMultiply 0.5 gives 13.5.
            runTime += runTime*stopTimeMultiply;
            return runTime;
        }

        public Value GetProfit(int shipid)
        {
            // Profit doubles with each id: base 3 gives 6 for ship 1 and 12 for ship 2. The double
            // result becomes a Value through its implicit conversion.
            Value profit = earnBaceValue*System.Math.Pow(2, shipid);
            return profit;
        }

        public Value GetOfflineProfit(Value per, double seconds)
        {
            // Offline earnings scale linearly with elapsed seconds: per-second profit times
            // seconds times offlineMultiply.
            var val = per * seconds * offlineMultiply;
            return val;
        }

        public float GetShipAppearTime()
        {
            return framework.utils.XMath.GetRandom(ShipAppearMinTime,ShipAppearMaxTime);
        }

        public int GetShipAppearId(int max)
        {
            var id = framework.utils.XMath.GetRandom(max - ShipAppearMinVar, max - ShipAppearMaxVar);//（hour.id-2,hour.id）

            // Any drawn id of zero or below is raised to 1, so small max values still give ship 1.
            if (id <= 0) {
                id = 1;
            }

            return id;
        }

        public float GetChestAppearTime()
        {
            return framework.utils.XMath.GetRandom(chestAppearMinTime, chestAppearMaxTime);
        }
    }
}

/*
 * Level tuning values read from a component; GetUpExp grows linearly, so upgradeVar_a 10 and
 * upgradeVar_b 5 give 35 at level 3.
 */
using UnityEngine;

namespace param
{
	[System.Serializable]
	public class LvData:MonoBehaviour
	{
		public int initLv;
		public int initExp;
		public int initSeats;
		public int runShipAddNum;
		public int runShipMax;
		public int seatsAddNum;
		public int seatsMax;

		public int extraLv;
		public int extraLvProfit;
		public int mergeExp;

		public int upgradeVar_a;
		public int upgradeVar_b;

		public int GetUpExp(int lv){
			return lv*upgradeVar_a+upgradeVar_b;
		}
	}
}

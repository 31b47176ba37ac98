/*
 * Ship catalogue configured on a component, looked up by ship id or by purchase id through linear
 * scans that return the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using utils;

namespace param {
	[System.Serializable]
	public class Ship {
		public int id;//船id
		[FormerlySerializedAs("picker")]
		public Sprite	res;//船资源
		
		public int buyId;
		public Value	buyPrice;

	}
	
	[System.Serializable]
	public class ShipData:MonoBehaviour
	{
		public List<Ship> shipList;
		
		/// <summary>
		/// Returns the first entry, so list order decides which ship is lowest.
		/// </summary>
		public Ship GetLowestShip(){
			return shipList[0];
		}
		
		public Ship GetShip(int shipsn){
			foreach(Ship vo in shipList){
				if (vo.id == shipsn) {
					return vo;
				}
			}
			return null;
		}

		public Ship GetShipByBuyId(int shipsn){
			foreach(Ship vo in shipList){
				if (vo.buyId == shipsn) {
					return vo;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Merging needs the next id to be in the list: ship 4 can merge only if ship 5 exists.
		/// </summary>
		public bool CanMerge(int shipsn){
			int nextSn=NextShip(shipsn);
			if(GetShip(nextSn)==null){
				return false;
			}
			
			return true;
		}
		
		public int NextShip(int shipsn){
			return shipsn+1;
		}
	}
}

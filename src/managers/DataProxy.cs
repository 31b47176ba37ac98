/*
 * Init finds the scene object named Data once and caches the ShipData, LvData and VarData
 * components of its shipData, lvData and varData children; the fields stay null until Init runs.
 */
using UnityEngine;
using param;

namespace managers
{
    public class DataProxy
    {
        public ShipData ship;
        public LvData lv;
        public VarData varData;

        public void Init()
        {
            GameObject data = GameObject.Find("Data");
            ship = data.transform.Find("shipData").gameObject.GetComponent<ShipData>();
            lv = data.transform.Find("lvData").gameObject.GetComponent<LvData>();
            varData = data.transform.Find("varData").gameObject.GetComponent<VarData>();
        }

    }
}

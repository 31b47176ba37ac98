/*
 * Evaluates a point on a Catmull-Rom spline through four waypoints at the halfway mark, twice.
 * Awake calls GetPoint, which logs each polynomial term, and then GetPoint1, which computes the
 * same value in one expression. It logs both results so they can be compared.
 */
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using DG.Tweening.Plugins;

namespace Assets.Script
{
    public class D1:MonoBehaviour
    {
        public void Awake()
        {
            
            Vector3[] wp = new Vector3[]
            {
                    new Vector3(428,365),
            new Vector3(459,103),
            new Vector3(460,-65),
            new Vector3(414,-281),
            };
            ControlPoint[] controlPoints = new ControlPoint[]
            {
                new ControlPoint(new Vector3(459, 103),Vector3.zero),
            new ControlPoint(new Vector3(368, -497),Vector3.zero),
            };
            Vector3 v = GetPoint(0.5f, wp, null, controlPoints);
            Debug.Log("p0"+v);

            v = GetPoint1(0.5f, wp, null, controlPoints);
            Debug.Log("p1" + v);
        }
        Vector3 GetPoint(float perc, Vector3[] wps, Path p, ControlPoint[] controlPoints)
        {
            // The segment index and local parameter come from here. iLen is floor(perc *
            // segments), clamped to the last segment, so perc 1 gives the end of that segment
            // instead of an index past it. For four waypoints and perc 0.5: wpsLen is 3, i is 1,
            // iLen is 1 and lerpPerc is 0.5, so the curve runs from wps[1] to wps[2].
            int wpsLen = wps.Length - 1;
            int i = (int)System.Math.Floor(perc * wpsLen);
            int iLen = wpsLen - 1;
            if (iLen > i) iLen = i;
            float lerpPerc = perc * wpsLen - iLen;
            // The first segment has no earlier waypoint, so the a of controlPoints[0] stands in as
            // p0. Likewise, p3 falls back to the a of controlPoints[1] on the last segment.
            Vector3 p0 = iLen == 0 ? controlPoints[0].a : wps[iLen - 1];
            Vector3 p1 = wps[iLen];
            Vector3 p2 = wps[iLen + 1];
            Vector3 p3 = iLen + 2 > wps.Length - 1 ? controlPoints[1].a : wps[iLen + 2];
            Debug.Log(p3);
            Vector3 a = -p0 + 3 * p1 - 3 * p2 + p3;
            Debug.Log("duan0" + a);
            Debug.Log(a * (lerpPerc * lerpPerc * lerpPerc));
            Vector3 a1 = 2 * p0 - 5 * p1 + 4 * p2 - p3;
            Debug.Log("duan1" + a1);
            Debug.Log(a1 * (lerpPerc * lerpPerc));
            Vector3 a2 = (-p0 + p2);
            Debug.Log("duan2" + a2);
            Debug.Log((a2 * lerpPerc));
            Vector3 a3 = (2 * p1);
            Debug.Log("duan3" + a3);
            return 0.5f * (a * (lerpPerc * lerpPerc * lerpPerc) + a1 * (lerpPerc * lerpPerc) + a2 * lerpPerc + a3);
        }
        Vector3 GetPoint1(float perc, Vector3[] wps, Path p, ControlPoint[] controlPoints)
        {
            int wpsLen = wps.Length - 1;
            int i = (int)System.Math.Floor(perc * wpsLen);
            int iLen = wpsLen - 1;
            if (iLen > i) iLen = i;
            float lerpPerc = perc * wpsLen - iLen;
            Vector3 p0 = iLen == 0 ? controlPoints[0].a : wps[iLen - 1];
            Vector3 p1 = wps[iLen];
            Vector3 p2 = wps[iLen + 1];
            Vector3 p3 = iLen + 2 > wps.Length - 1 ? controlPoints[1].a : wps[iLen + 2];
            return 0.5f * ((-p0 + 3 * p1 - 3 * p2 + p3) * (lerpPerc * lerpPerc * lerpPerc) + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (lerpPerc * lerpPerc) + (-p0 + p2) *lerpPerc + 2 * p1);
        }
    }
}

/*
 * Keeps a corrected clock on Android that ignores changes to the device clock. A protobuf record
 * of the last device timestamp, uptime and offset is loaded when the component wakes or resumes,
 * and rewritten when it pauses or quits. On each start, the uptime elapsed since the saved record
 * is compared with how far the device timestamp moved, and the difference becomes the offset that
 * Now subtracts. On other platforms every step is skipped and Now returns local time unchanged.
 */
using framework.utils;
using ProtoBuf;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using utils;

public class Timer : MonoBehaviour
{
    TimerVo vo;
    private string dataPath;
    private string data = "data10";
    private long timeOffset;
    /// <summary>
    /// These are static, so readings from the saved record are shared by all Timer instances;
    /// CalculateOffset falls back to lastOffset when uptime cannot be used.
    /// </summary>
    private static long lastOffset = 0;
    private bool usingDeviceTime;
    private static long lastTimestamp;
    private static long lastUptime;
    private AndroidJavaClass androidPlugin;
    public static Timer Init()
    {
        GameObject time = new GameObject("Timer");
        Timer timer = time.AddComponent<Timer>();
        GameObject.DontDestroyOnLoad(time);
        return timer;
    }
    void Awake()
    {
        StartR();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            End();
        }
        else
        {
            StartR();
        }
    }

    void OnApplicationQuit()
    {
        End();
    }

    private void StartR()
    {
      
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        dataPath = Path.Combine(Application.persistentDataPath, data);
        // With no saved file yet, the record starts from the current readings with offset 0, so
        // the first start computes an offset near zero.
        vo = XFile.GetProtobufFile<TimerVo>(dataPath);
        if (vo == null)
        {
            vo = new TimerVo();
            vo.timestamp = GetTimestamp();
            vo.uptime = GetUptime();
            XFile.SaveProtobufFile<TimerVo>(dataPath, vo);
        }
        lastOffset = vo.offset;
        lastTimestamp = vo.timestamp;
        lastUptime = vo.uptime;

        timeOffset = GetTimestampOffset();
    }

    private void End()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        vo.timestamp = GetTimestamp();
        vo.uptime = GetUptime();
        // Saving the current offset lets the next start build on it instead of resetting, so a
        // clock change made across several pauses stays corrected.
        vo.offset = GetTimestampOffset();
        XFile.SaveProtobufFile<TimerVo>(dataPath, vo);
    }

    public DateTime Now()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            return DateTime.Now.AddSeconds(-1f * timeOffset);

        }
        else
        {
            return DateTime.Now;
        }
    }

    private long GetTimestampOffset()
    {
        return CalculateOffset(lastTimestamp, GetTimestamp(), lastUptime, GetUptime(), lastOffset);
    }

    /// <summary>
    /// The expected true time now is the saved true time (ts1 - off1) plus the elapsed uptime, and
    /// the offset is how far the device timestamp is ahead of that. Example: ts1 1000, off1 0,
    /// uptime 50 then 80, and ts2 1500 give 1500 - (1000 + 30) = 470, so Now moves back 470
    /// seconds. If uptime did not grow, as when it restarted from a lower value, the saved offset
    /// is kept.
    /// </summary>
    private long CalculateOffset(long ts1, long ts2, long up1, long up2, long off1)
    {
        long upDiff = up2 - up1;
        long ret;
        if (upDiff > 0)
        {
            ret = ts2 - (ts1 - off1 + upDiff);
            usingDeviceTime = false;
        }
        else
        {
            ret = lastOffset;
            usingDeviceTime = true;
        }
        return ret;
    }
    //获取启动时间
    private long GetUptime()
    {
        return AndroidPlugin.CallStatic<long>("getUptime");
    }
    //获取时间戳
    private long GetTimestamp()
    {
        return AndroidPlugin.CallStatic<long>("getTimestamp");
    }

    /**
     *同步手机的时间 
     * */
    private AndroidJavaClass AndroidPlugin
    {
        get
        {
            if (androidPlugin == null)
            {
                androidPlugin = new AndroidJavaClass("com.lorronex.tools.TimeUtils");
            }
            return androidPlugin;
        }
    }
}

[ProtoContract(Name = "TimerVo")]
[Serializable]
public class TimerVo : IExtensible
{
    [ProtoMember(1, Name = "timestamp", DataFormat = DataFormat.Default)]
    public long timestamp;

    [ProtoMember(2, Name = "uptime", DataFormat = DataFormat.Default)]
    public long uptime;

    [ProtoMember(3, Name = "offset", DataFormat = DataFormat.Default)]
    public long offset;

    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

/*
 * Builds the persistent runtime root. Init creates a "core" object kept across scene loads, a
 * Timer, and a child "frame" object whose MonoFrameObject drives per-frame events, delayed calls
 * and the F1–F4 debug keys. Init must run before CallLater or anything that uses mono, since those
 * statics stay null until then.
 */
using framework.gui;
using framework.gui.events;
using framework.utils;
using managers;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using utils;


namespace framework
{
    public class Core : MonoBehaviour
    {
        public static MonoFrameObject mono;

        private static XLater xLater;

        public static Delay delay;

        public static bool useDebug = false;

        public static Timer timer;
        //UI摄像机的引用
        public static Camera uiCamera;

        public static ImeiHelpers imei;

        public static void Init()
        {
             // Camera.main must exist here, since uiCamera is read a few lines below for logging.
             uiCamera = Camera.main;
            //逻辑部分
            GameObject core = new GameObject("core");
            core.AddComponent<Core>();
            imei = core.AddComponent<ImeiHelpers>();
            GameObject.DontDestroyOnLoad(core);
            timer = Timer.Init();
            // UI部分
            Debug.Log(uiCamera.pixelHeight);
            //帧
            GameObject frame = new GameObject("frame");
            // As a child of core, frame stays alive across scene loads along with it.
            frame.transform.SetParent(core.transform);
            mono = frame.AddComponent<MonoFrameObject>();
            // XLater and Delay both run on mono, so mono has to be assigned first.
            xLater = new XLater(mono);
            delay = new Delay(mono);
            mono.AddEventListener(MonoEvent.UPDATE, Update);

            Debug.Log(SystemInfo.deviceUniqueIdentifier);
            Debug.Log(SystemInfo.deviceName);
            Debug.Log(SystemInfo.deviceModel);
            Debug.Log("width:" + Screen.width);
            Debug.Log("height:" + Screen.height);
            Debug.Log("UIwidth:" + uiCamera.pixelWidth);
            Debug.Log("UIuiheight:" + uiCamera.pixelHeight);
            Debug.Log("===============");
        }

        /// <summary>
        /// Only one key is handled per frame: if several are pressed, the earliest in the chain
        /// wins, starting with F1.
        /// </summary>
        private static void Update(com.jallevia.events.Event e)
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                Proxies.player.F1();
            }
            else if (Input.GetKeyDown(KeyCode.F2))
            {
                Proxies.player.F2();
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                Proxies.player.F3();
            }
            else if (Input.GetKeyDown(KeyCode.F4))
            {
                Proxies.player.F4();
            }
           
        }


        public static void CallLater(System.Action func)
        {
            xLater.CallLater(func);
        }
    }
}

/*
 * Downloads a URL with GET, or with POST when a form is given. A coroutine on Core.mono sends the
 * request while an update listener polls it each frame and reports the result. Core.Init must have
 * run first, since both steps use Core.mono.
 */
using framework;
using framework.gui.events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/**
 * 加载功能类
 * */

namespace utils.loader
{
    /// <summary>
    /// Loader类会发送 COMPLETE 和 ERROR 消息
    /// </summary>
    public class Loader : com.jallevia.events.EventDispatcher
    {
        public UnityEngine.Networking.UnityWebRequest www;
        private WWWForm data;
        public string url;
        /// <summary>
        /// Reads www directly, so it can only be used once the coroutine has created the request.
        /// </summary>
        public float progress
        {
            get
            {
                return www.downloadProgress;
            }
        }
        public Loader(string pathUrl = null,WWWForm form = null)
        {
            this.url = pathUrl;
            this.data = form;
            if (url != null)
            {
                Load();
            }
        }


        /// <summary>
        /// A null pathUrl reuses the current url.
        /// </summary>
        public void Load(string pathUrl = null)
        {
            if (pathUrl != null)
            {
                this.url = pathUrl;
            }
            Debug.Log(url);
            Core.mono.AddEventListener(MonoEvent.UPDATE, Update);

            Core.mono.StartCoroutine(BeginLoad());
        }

        IEnumerator BeginLoad()
        {
            if (data == null)
            {
                www = UnityWebRequest.Get(url);
            }
            else
            {
                www = UnityWebRequest.Post(url,data);
            }

             yield return www.SendWebRequest();
            yield return new WaitForEndOfFrame();
        }

        protected void Update(com.jallevia.events.Event e)
        {
            if (www!=null && www.isDone)
            {
                // The listener is removed before dispatching, so a handler that calls Load again
                // keeps its new registration.
                Core.mono.RemoveEventListener(MonoEvent.UPDATE, Update);
                //出错的话发送错误消息 对应的模块去执行
                if (www.error!=null)
                {
                    
                    framework.log.Log.C(url + "--"+www.error);
                    //发送消息  让监听的对象 捕获到  你去处理吧
                    DispatchEvent(com.jallevia.events.Event.ERROR);
                }
                else
                {
                    //正确后打包数据 发送消息 让念动者删除
                    DispatchEvent(com.jallevia.events.Event.COMPLETE);
                    // The request is disposed right after COMPLETE, so listeners must read its
                    // data inside their handler; on ERROR it is left open.
                    www.Dispose();
                }
            }
        }

    }
}

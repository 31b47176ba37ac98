// Stand-in for the game engine's (Unity's) UI, events, pointer events and web requests:
// UnityEngine.UI (Graphic, Image, Text, Button), UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.Networking (real HTTP through HttpClient, which honours HTTP_PROXY).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
        public RaycastResult pointerCurrentRaycast;
        public List<GameObject> hovered = new List<GameObject>();
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        /// <summary>
        /// Sends the event to the first object from root upwards that has an enabled handler of
        /// that kind, as the engine's event system bubbles; returns that object or null.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> handler)
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (var c in t.gameObject.GetComponents<T>())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    found = true;
                    PlayerLoop.Guard(() => handler(c));
                }
                if (found) return t.gameObject;
            }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static readonly Material defaultMaterial = new Material(null);
        Material mat;

        public Color color = Color.white;
        public bool raycastTarget = true;

        public Material material { get { return mat ?? defaultMaterial; } set { mat = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 20;

        /// <summary>
        /// Half the font size for every character.
        /// </summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize / 2f; } }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }

        public override bool isDone { get { return request.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The 15-second timeout applies to every request here; a Unity UnityWebRequest has no
        /// timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly HttpMethod method;
        readonly HttpContent content;
        volatile bool done;
        volatile string failure;

        public string url { get; private set; }

        UnityWebRequest(string url, HttpMethod method, HttpContent content)
        {
            this.url = url;
            this.method = method;
            this.content = content;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, HttpMethod.Get, null); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, HttpMethod.Post, new FormUrlEncodedContent(formData.fields));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Send()
        {
            try
            {
                var response = await client.SendAsync(new HttpRequestMessage(method, url) { Content = content });
                // The body is read and then dropped, so no response data can be got from this
                // request, unlike Unity's, which keeps it in its downloadHandler.
                await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) failure = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone { get { return done; } }

        public string error { get { return done ? failure : null; } }

        /// <summary>
        /// Progress jumps from 0 to 1 when the request ends; Unity reports partial values while the
        /// body arrives.
        /// </summary>
        public float downloadProgress { get { return done ? 1 : 0; } }

        public void Dispose() { }
    }
}

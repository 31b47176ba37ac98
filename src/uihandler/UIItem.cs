/*
 * Wraps a Transform and its GameObject and passes Find and GetChild lookups to the transform.
 * SetActive is virtual, so subclasses may override showing and hiding.
 */
using UnityEngine;
using utils;

namespace uihandler
{
	/// <summary>
	/// A view over a transform of the scene.
	/// </summary>
	public class UIItem
	{
		public Transform transform;
		public GameObject gameObject;

		public UIItem(Transform transform)
		{
			this.transform=transform;
			this.gameObject=transform.gameObject;
		}

		public Transform Find(string path)
		{
			return transform.Find(path);
		}

		public T GetChild<T>(string path)
		{
			return transform.GetChild<T>(path);
		}

		virtual public void SetActive(bool bl)
		{
			gameObject.SetActive(bl);
		}
	}
}

/*
 * Wraps a button transform as one tab of a single-choice bar. The constructor captures the tab's
 * starting sprite and text color as its normal look, and Select swaps in the SpritePicker sprite
 * and ColorPicker color when the tab is chosen. Clicks pass the tab to the callback given in
 * SetData, which must be called before the first click.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using framework;
using framework.utils;
using framework.gui;
using component;
using param;
using utils;
using plat;
using managers.protobufvo;
using managers;
namespace uihandler
{
	/// <summary>
	/// 单选栏按钮
	/// </summary>
	public class TabBtn : UIItem
	{
		private Action<TabBtn> action;
		private string label;
		public int idx;
		public Text txt;
		public Sprite normal;
		public Color normalColor;
		/// <summary>
		/// 激活状态控制器
		/// </summary>
		public SpritePicker picker;
		public ColorPicker colorPicker;
		private Button btn;
		public Image image;
		public bool isSelected;
		private Transform alertPoint;
		
		public TabBtn(Transform transformV,Transform txtT,Transform alertT=null):base(transformV)
		{	
			btn=transformV.GetComponent<Button>();
			image=transformV.GetComponent<Image>();
			normal=image.sprite;
			alertPoint=alertT;
			if(alertPoint!=null)alertPoint.gameObject.SetActive(false);

			picker=transformV.GetComponent<SpritePicker>();

			if(txtT==null){
				if(Find("txt")!=null)
					txt=GetChild<Text>("txt");
				else
					txt=null;
			}else{
				txt=txtT.GetComponent<Text>();
			}
			if(txt!=null){
				normalColor=txt.color;
				colorPicker=txt.GetComponent<ColorPicker>();
			}

			btn.onClick.AddListener(SelectHandler);
		}
		
		public void SetData(string labelStr,Action<TabBtn> action,int idx)
		{
			this.idx=idx;
			this.label=labelStr;
			this.action=action;

			if(txt!=null){
				this.txt.text=label;
			}
		}
		
		virtual protected void SelectHandler()
		{
			action(this);
		}
		
		override public void SetActive(bool bl)
		{
			base.SetActive(bl);
			if(txt!=null)
				txt.gameObject.SetActive(bl);
			// Showing or hiding the tab always clears its alert marker.
			ShowAlert(false);
		}
		
		public void Select(bool bl)
		{
			isSelected=bl;
			// A selected tab stops receiving raycasts, so clicking it again does nothing until it
			// is deselected.
			image.raycastTarget=!bl;
			image.sprite=bl?picker.sprite:normal;

			if(txt!=null)
				txt.color=bl?colorPicker.color:normalColor;
		}

		public void ShowAlert(bool bl)
		{
			if(alertPoint!=null)
				alertPoint.gameObject.SetActive(this.gameObject.activeSelf && bl);
		}
	}
}

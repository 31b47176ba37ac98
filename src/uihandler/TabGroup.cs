using System;
using System.Collections.Generic;
using managers;
using UnityEngine;

namespace uihandler
{
	/// <summary>
	/// Single-choice tabs, one TabBtn for each child of the group.
	/// </summary>
	public class TabGroup
	{
		private List<TabBtn> btns=new List<TabBtn>();
		private Action<int> onSelect;

		public TabGroup(Transform group,Action<int> onSelect)
		{
			this.onSelect=onSelect;
			for(int i=0;i<group.childCount;i++){
				btns.Add(new TabBtn(group.GetChild(i),null));
			}
		}

		/// <summary>
		/// Labels the tabs from startIdx on; the tab at selectIdx is drawn selected without calling
		/// onSelect.
		/// </summary>
		public void SetData(string[] labels,int startIdx,int selectIdx)
		{
			for(int n=0;n<labels.Length;n++){
				btns[startIdx+n].SetData(labels[n],ClickTab,startIdx+n);
			}
			Mark(selectIdx);
		}

		private void ClickTab(TabBtn btn)
		{
			Select(btn.idx,true);
		}

		/// <summary>
		/// Marks the tab and calls onSelect with its index; a click also plays the open sound.
		/// </summary>
		public void Select(int index,bool playSound)
		{
			if(playSound){
				Proxies.sound.ShowSound(SoundType.open);
			}
			Mark(index);
			onSelect(index);
		}

		private void Mark(int index)
		{
			for(int i=0;i<btns.Count;i++){
				btns[i].Select(i==index);
			}
		}
	}
}

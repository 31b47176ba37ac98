/*
 * Loads and saves the player's PlayGame record, keeping a second file as a backup of the first;
 * Init must run first to set both paths and the two keys.
 */
using System.IO;
using managers.protobufvo;
using framework.utils;
using UnityEngine;
using framework.log;
using framework.gui;
using framework;
using managers.constant;

namespace managers {
	//服务代理
	public class ServiceProxy
	{
		public ServiceProxy(){
		}

		string dataPath;
		string data1Path;
		
		string key;
		string key2;

		public void Init(string key,string key2){
			this.key=key;
			this.key2=key2;
			dataPath =Path.Combine(UnityEngine.Application.persistentDataPath, PathData.playGame);
			data1Path =Path.Combine(UnityEngine.Application.persistentDataPath, PathData.playGame1);
		}

		public PlayGame Load()
		{
			// If the main file yields nothing, the backup is read and copied over it; if neither
			// yields data, a default record is built from config and saved.
			var vo=XFile.GetData<PlayGame>(dataPath,key, key2);
			if(vo==null)
			{
				vo=XFile.GetData<PlayGame>(data1Path,key, key2);
				if(File.Exists(dataPath)){
					File.Delete(dataPath);
				}
				if(File.Exists(data1Path)){
					File.Copy(data1Path,dataPath);
				}
			}


			if(vo==null)
			{
				var initMoney=Proxies.data.varData.initMoney;

				vo=new PlayGame();
				vo.lv=Proxies.data.lv.initLv;
				vo.value=initMoney.value;
				vo.exponent=initMoney.coreExponent;
				vo.time=Core.timer.Now().ToFileTimeUtc();

				XFile.SaveData<PlayGame>(dataPath,vo, key, key2);
				Save(vo);
			}
			
			return vo;
		}
		
		public void Save(PlayGame vo)
		{
			// The main file is copied to the backup before it is overwritten, so the backup holds
			// the previous save.
			if (File.Exists (dataPath)) {
				if(File.Exists (data1Path)){
					File.Delete(data1Path);
				}

				File.Copy (dataPath, data1Path);
			}
			
			XFile.SaveData<PlayGame>(dataPath,vo, key, key2);
		}

		
	}
}

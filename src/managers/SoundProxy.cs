/*
 * Plays one-shot effects and looping background music from Resources/Sound clips, using
 * AudioSource components added to the UI camera. Effects keep a per-name pool in dict, and each
 * background track keeps one source per name in bgmDict. Volumes are integers on a 0 to 100 scale,
 * divided by 100 when applied.
 */
using System.Collections.Generic;
using framework;
using UnityEngine;

namespace managers {
	public class SoundType {
		public const string open = "open";
		public const string buy = "buy";
		public const string merge1 = "merge1";
		public const string merge2 = "merge2";
		public const string upgrade = "upgrade";
		public const string window = "window";
		public const string earn = "earn";
	}

	public class SoundProxy {
		private AssetBundle ab;
		//音乐音量/音效音量
		public int musicVolume;
		public int soundVolume;
		public Dictionary<string,List<AudioSource>> dict=new Dictionary<string, List<AudioSource>>(20);
		public Dictionary<string,AudioSource> bgmDict=new Dictionary<string, AudioSource>(5);
		
		public SoundProxy() {
		}

		public void Init() {
		}
		
		/// <summary>
		/// Music volume is pushed to existing background sources only when it changes, so 50
		/// becomes 0.5. The effect volume is only stored here and takes effect on the next
		/// ShowSound.
		/// </summary>
		public void SetVolume(int music,int sound) {
			if (musicVolume != music) {
				musicVolume=music;
				
				foreach(AudioSource audioSource in bgmDict.Values){
					audioSource.volume = musicVolume/100.0f;
				}
			}

			soundVolume = sound;
		}

		public void ShowSound(string type) {
			// A volume of 0 skips the call entirely, so no source is fetched or created.
			if(soundVolume==0){
				return;
			}
			
			AudioSource audioSource = GetAudio(type);
			audioSource.Play();
			audioSource.volume = soundVolume/100.0f;
			audioSource.loop=false;
		}
		
		public void ShowBgm(string type) {
			if(musicVolume==0){
				return;
			}

			AudioSource audioSource;
			if(!bgmDict.ContainsKey(type)){
				audioSource=GetBGM(type);
			}else{
				audioSource=bgmDict[type];
			}

			// Starting one track stops every other background source; the chosen one restarts only
			// if it is not already playing.
			foreach(var kvp in bgmDict){
				if(kvp.Key !=type){
					kvp.Value.Stop();
				}
			}

			if(!audioSource.isPlaying ){
				audioSource.Play();
			}
			audioSource.volume = musicVolume/100.0f;
			audioSource.loop=true;
		}

		AudioSource GetBGM(string type) {
			AudioClip clip = GetClip(type);
			AudioSource audioSource;
			if(bgmDict.ContainsKey(type))
				audioSource = bgmDict[type];
			else
			{
				audioSource = Core.uiCamera.gameObject.AddComponent<AudioSource>();
				audioSource.clip = clip;
				bgmDict[type]=audioSource;
			}
			
			return audioSource;
		}

		AudioSource GetAudio(string type)
		{
			AudioClip clip = GetClip(type);
			
			// The first idle source for this name is reused. If all are busy, a new one is added,
			// so the pool grows to the peak number of overlapping plays.
			if(dict.ContainsKey(type))
			{
				List<AudioSource> list= dict[type];
				foreach(AudioSource f in list)
				{
					if(!f.isPlaying)
					{
						return f;
					}
				}
			}else{
				dict[type]=new List<AudioSource>();
			}
			
			var audio = Core.uiCamera.gameObject.AddComponent<AudioSource>();
			audio.clip=clip;
			
			dict[type].Add(audio);
			
			return audio;
		}
		
		public AudioClip GetClip(string name)
		{
			AudioClip clip = Resources.Load<AudioClip>("Sound/"+name);
			return clip;
		}
		
		/// <summary>
		/// Only effect sources are stopped and destroyed; background sources in bgmDict are left as
		/// they are.
		/// </summary>
		public void Clear()
		{
			foreach(List<AudioSource> list in dict.Values){
				foreach(AudioSource source in list){
					source.Stop();
					Object.Destroy (source);
				}
			}
			dict.Clear();
		}
		
		public void Clear(params string[] args) {
			foreach (string key in args) {
				if(dict.ContainsKey(key)){
					List<AudioSource> list=dict[key];
					foreach(AudioSource source in list){
						Object.Destroy (source);
					}
				}
			}
			
			foreach (string key in args) {
				dict.Remove(key);
			}
		}
	}
}

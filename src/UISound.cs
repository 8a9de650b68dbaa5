/*
 * Plays one AudioClip through its AudioSource. The clip is loaded by name through
 * SingleAssetsManage as a Sound or an Audio asset, depending on soundType. Load reuses the clip
 * when the name and type already match. Otherwise it unloads a previous Sound-type clip, fetches
 * the new one asynchronously, and then optionally plays it and calls back. Play obeys the user's
 * on/off setting for the sound type. Only Sound-type assets are unloaded on destroy.
 */
using UnityEngine;/// <summary>
/// 声音播放器，此类不需要手动销毁，请考虑UIBase生命周期，
/// 如果在View重用中见到此类慢慢增多，请检查View是否正确销毁
/// </summary>
[RequireComponent(typeof(AudioSource))]public class UISound : UIBase {public AudioSource source;public AudioClip sound;public SoundType soundType;public string soundName;public bool awakePlay=false;public bool loop=true;public bool useDefaultSetting=true;
/// <summary>
/// soundTypeKey depends on SoundType values matching UserConfig_Key values through a cast. With
/// awakePlay, an assigned clip plays immediately, or else a non-empty soundName is loaded and then
/// played.
/// </summary>
UserConfig_Key soundTypeKey{get{return ((UserConfig_Key)soundType);}}AssetType assetType{get{return (soundType==SoundType.Sound? AssetType.Sound:AssetType.Audio);}}protected override void Awake (){if(source==null)source=GetComponent<AudioSource>();uiname=soundName;base.Awake();if(useDefaultSetting){UseDefauleSetting();}if(awakePlay){if(sound!=null){Play();}else if(soundName!=string.Empty){LoadAndPlay();}}
}void UseDefauleSetting(){source.pan=1;source.panLevel=0.5f;}public void Load(string name,SoundType type,bool loop,OnBack onback=null,bool playnow=false){Load(name,type,loop,onback,playnow,false);}public void Load(string name,SoundType type,bool loop,OnBack onback,bool playnow,bool restart){if(soundName==name&&soundType==type&&sound!=null){this.loop=loop;if(playnow)Play(restart);
if(onback!=null)onback();return;}if(soundName!=name&&sound!=null&&soundType==SoundType.Sound){SingleAssetsManage.UnLoadAsset(soundName,assetType);}soundName=name;this.loop=loop;soundType=type;SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono,soundName,assetType,delegate(SingleAssetData data) {if(data==null){Trace.Log("未找到声音文件:"+soundName);return;}sound=data.GetData<AudioClip>();if(playnow)Play();if(onback!=null)onback();});}public void Play(){Play(true);}void LoadAndPlay(){SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono,soundName,assetType,delegate(SingleAssetData data) {if(data==null){Trace.Log("未找到声音文件:"+soundName);return;}sound=data.GetData<AudioClip>();Play();});}public void Play(bool restart){if(sound==null||!UserConfigMgr.GetInstance().IsOpen(soundTypeKey)){
// Without restart, an already-playing source is left untouched. Loop and clip are applied before
// each Play.
return;}if(!restart&&source.isPlaying)return;source.loop=loop;source.clip=sound;source.Play();
}public void Stop(){source.Stop();}public void Clear(){Clear(false);}public void Clear(bool unload){if(source.isPlaying)source.Stop();sound=null;source.clip=null;if(unload){SingleAssetsManage.UnLoadAsset(soundName,assetType);}}protected override void OnDestroy(){base.OnDestroy();if(soundType==SoundType.Sound){SingleAssetsManage.UnLoadAsset(soundName,assetType);}}}

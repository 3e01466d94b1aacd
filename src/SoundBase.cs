/*
 * Abstract base for a set of sounds. A subclass calls Init to size the info table, CSVLoad to read
 * per-name volume, loop and channel rows, then SoundLoad for each index. CSVLoad must come first,
 * because SetSound reads CSVList. Play builds a pooled SoundResource through the shared
 * SoundPlayer daemon, applies the clip settings, master volume and mute state, and records its id.
 * Stop and Mute then reach every sound this set started. Ids leave the list when their resource
 * reports Destruct.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract	class SoundBase : MonoBehaviour{
	/// <summary>
	/// Per-index clip settings. A channel_ of -1 means the clip is not bound to a channel.
	/// </summary>
	public class Info{
		public bool			sound_loaded_;
		public AudioClip	sound_source_;
		public string		name_;
		public float 		volume_;
		public bool			loop_;
		public int			channel_;
		public Info(){
			sound_loaded_	= false;
			sound_source_	= null;
			name_			= null;
			volume_			= 0f;
			loop_			= false;
			channel_		= -1;
		}
	}

    // SoundListをDictionaryになったので、入ってるものを全部使える.
	protected class SoundList{
		/// <summary>
		/// One accessor is shared by all lookups, so each lookup re-targets it with Set before
		/// reading a field.
		/// </summary>
		public class Accessor{
			public const string KeyId_g			= "id";
			public const string KeyVolume_g		= "volume";
			public const string KeyLoop_g		= "loop";
			public const string KeyChannel_g	= "channel";

			DictionaryAccessor dictAcc_ = null;
			public Accessor(){
				dictAcc_ = new DictionaryAccessor ();
			}
			public int Id(){
				return dictAcc_.GetInt(KeyId_g);
			}
			public float Volume(){
				return dictAcc_.GetFloat(KeyVolume_g);
			}
			public bool Loop(){
				return dictAcc_.GetBool(KeyLoop_g);
			}
			public int Channel(){
				return dictAcc_.GetInt(KeyChannel_g);
			}
			public void Set(object dat){
				// Each row must be a Dictionary<string, object>, or this cast throws
				// InvalidCastException.
				dictAcc_.Dictionary = (Dictionary<string, object>) dat;
			}
		};

		Accessor acc_=null;

		public SoundList(Dictionary<string, object> dict){
			Dict 	= dict;
			acc_	= new Accessor();
		}

		/// <summary>
		/// A name missing from the CSV gives these defaults: id -1, loop false, volume 1, channel
		/// -1.
		/// </summary>
		public int Id(string name){
			int ID = -1;

			if( Dict.ContainsKey(name)){
				acc_.Set( Dict[name]);
				ID = acc_.Id ();
			}
			return ID;
		}

        // ループ状況
		public bool Loop(string name){
			bool loop = false;

			if( Dict.ContainsKey(name)){
				acc_.Set( Dict[name]);
				loop = acc_.Loop();
			}
			return loop;
		}

		public float Volume(string name){
			var vol = 1f;

			if( Dict.ContainsKey(name)){
				acc_.Set( Dict[name]);
				vol = acc_.Volume ();
			}
			return vol;
		}

		public int Channel(string name){
			int ch = -1;

			if( Dict.ContainsKey(name)){
				acc_.Set( Dict[name]);
				ch = acc_.Channel ();
			}
			return ch;
		}

		public Dictionary<string,object> Dict {get; private set;}
	}


	protected SoundPlayer player_;

	// 再生に成功したSEリソースのID
	protected List<int> sound_ids_;
	// 再生中に音が止まったら消す用 ループしないidリスト
	List<int> safe_ids_;

    // 音前準備情報/サウンドを読んで空のAudioSourceにアクタッチ
    protected Info[] sound_info_;      // CRI&R-SoundのCueInfoのクラス

	/// <summary>
	/// Multiplied into each clip's volume only when its resource is created, so changing Volume
	/// later does not affect sounds already playing.
	/// </summary>
	protected float master_volume_;

	protected SoundList CSVList{ get; private set; }

	/// <summary>
	/// Must run before LoadSound or Play, which read sound_info_. It also resets the mute flag.
	/// </summary>
	protected void Init(int num){
		isMuting 		= false;        // ミュート初期状態
		sound_info_		= new Info[num];
		for( int i = 0 ; i < num ; ++i ){
			sound_info_[i] = new Info();
		}
	}
    
	protected virtual void Awake(){
		// Fetches the shared SoundPlayer, creating it on first use.
		player_ 		= DaemonLocator<SoundPlayer>.Instance;
		sound_ids_		= new List<int>();
		safe_ids_		= new List<int>();

		master_volume_	= 1f;
	}

	protected abstract void AllSoundLoad ();
	
	//_SoundListを使うようにほとんど変更したんでいらないはず.
	public abstract string[] GetSoundFileList();
	
	// サウンドを読み込み
    public void LoadSound()
    {
        // Runs AllSoundLoad when any entry is unloaded. It also runs when Init has not yet been
        // called, because IsSoundLoaded is then false.
        if( IsSoundLoaded() == false ){
            AllSoundLoad();
        }
    }

    public virtual void MuteOn()
    {
        Debug.Log("SOUND MUTE:ON");
        isMuting = true;

        Mute(true);
    }

    public virtual void MuteOff()
    {
        Debug.Log("SOUND MUTE:OFF");
        isMuting = false;
        Mute(false);
    }

    // 全サウンドが読み込み済みかどうか
    public bool IsSoundLoaded()
    {
        // An empty array (Init(0)) counts as fully loaded, since the loop never finds an unloaded
        // entry.
        bool ret    = false;

		if( sound_info_ != null ){
			foreach( var inf in sound_info_ ) {
				if( inf.sound_loaded_ == false ) {
					return false;
				}
			}
			ret = true;
		}

        return ret;
    }

    // サウンドを再生
    public virtual void Play(int index, int ch=-1)
    {
		// Indexes past the end are ignored.
		if( index >= GetSoundClipNum() ) return;

		// An explicit ch of 0 or more overrides the clip's CSV channel. When the chosen channel is
		// -1, the sound plays without a channel.
		var channel = ch < 0 ? GetSoundChannel(index) : ch;
		var sres = SetupSound(index);
        player_.PlayChannel(sres, channel);
	}

    public virtual void Stop()
    {
        Debug.Log("SOUND Stop");
		// Iterates a copy, so changes to sound_ids_ during the loop, such as removal on Destruct,
		// cannot break the enumeration.
		var tmp = GetSafeIds();
		foreach(var s in tmp){
			player_.Stop(s);
		}
        sound_ids_.Clear();
    }

    public bool isMuting {  get; set; }

    public virtual float Volume
    {
        get { return master_volume_; }
        set
        {
            master_volume_ = value;
        }
    }

    // 音情報アクセサ.
    public Info GetInfo(int index)
    {
        return sound_info_[index];
    }

    // 音の数を取得
    public int GetSoundNum()
    {
        return GetSoundClipNum();
    }

    protected virtual void Mute(bool bMute)
    {
        // Applies mute at once, without a fade, and only to sounds this set is still tracking.
        foreach (int i in sound_ids_)
        {
			// Not Fade
			var sres = player_.GetResource(i);
			sres.Mute = bMute;
        }
    }
	
	/// <summary>
	/// Passed to AudioSource.priority in SetupSound. In Unity, lower numbers are more important, so
	/// subclasses override this to rank their sounds.
	/// </summary>
	public virtual int Priority { get { return 255; } }

	/// <summary>
	/// Only Destruct matters: it drops the id so Stop and Mute stop reaching a resource that has
	/// gone back to the pool.
	/// </summary>
	protected void cbChangeStatus(int id, SoundResource.Status status){
		switch (status)
		{
		case SoundResource.Status.Destruct:
            sound_ids_.Remove(id);
            break;
		}
	}

	protected SoundResource SetupSound(int index){
		var sres_id = player_.CreateResource( GetSoundClip(index) );
		var sres 	= player_.GetResource(sres_id);
		// 起床状態変更通知
		sres.AddNotify( cbChangeStatus );
		// Rewinds to the start, because a pooled AudioSource may keep the position from its last
		// use.
		sres.TimeSamples = 0;

		var info 	= GetInfo (index);

		sres.Loop 	= info.loop_;
		// The clip volume is scaled by the master volume. For example, a CSV volume of 0.5 with
		// Volume 0.8 gives 0.4.
		sres.Volume = info.volume_ * Volume;
		sres.Mute 	= isMuting;
		sres.Priority	= Priority;

		sound_ids_.Add(sres_id);
		return sres;
	}

	// 保持してるサウンドIDのコピーを作成
	protected List<int> GetSafeIds(){
		// Reuses a single list, so each call overwrites the result of the previous one.
		safe_ids_.Clear();
		foreach(var id in sound_ids_){
			safe_ids_.Add(id);
		}
		return safe_ids_;
	}

    //SE情報をロード
    protected void CSVLoad(string name){
        // The resource must load as a TextAsset; otherwise the cast yields null and reading .text
        // throws.
        CSVList = new SoundList(MiscUtil.SimpleCSVtoDictionary((Resources.Load(name)as TextAsset).text, false, "id"));
     }

    // sound_info_ に対して１つずつサウンドを読み込み
    protected void SoundLoad(int index, string name){
		// A negative index is skipped. The CSV lookup in SetSound is keyed by the sound's name,
		// the last part of the clip's resource path.
		if( index >= 0 ){
	        SetSound(index, Resources.Load(name) as AudioClip, System.IO.Path.GetFileName(name));
		}
    }

    protected void SetSound(int index, AudioClip clip, string name){
       var info = sound_info_[index];
       info.sound_source_  = clip;
       // The entry is marked loaded even when Resources.Load found no clip and returned null.
       info.sound_loaded_  = true;
        info.name_ = name;
       info.volume_        = CSVList.Volume(name);
       info.loop_          = CSVList.Loop(name);
       info.channel_      = CSVList.Channel(name);
    }

    // 音オブジェクトを取得
    protected AudioClip GetSoundClip(int index)
    {
        return sound_info_[index].sound_source_;
    }

    // 音の音量を取得
    protected float GetSoundVolume(int index)
    {
        return sound_info_[index].volume_;
    }

    // 音のループ状況
    protected bool GetSoundLoop(int index)
    {
        return sound_info_[index].loop_;
    }

    // 音のチャンネルを取得
    protected int GetSoundChannel(int index)
    {
        return sound_info_[index].channel_;
    }

    // 音の数を取得
    protected int GetSoundClipNum()
    {
        return sound_info_.Length;
    }
}

/*
 * Owns every playing sound as a pooled SoundResource. CreateResource takes an object from a
 * PrefabPool of the SoundResource prefab and files it under a new id in play_list_. PlayChannel
 * and FadeInChannel can also bind it to a channel; each channel holds at most one resource, and
 * the previous one is stopped and released. Every frame, Update releases non-resident resources
 * that have stopped. Release removes a resource from both maps and returns its object to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {

	// 全体管理
	const	int 	maxSoundSourceNum_g		= 16;
	PrefabPool	prefab_pool_;
	Dictionary<int, SoundResource> channel_;
	Dictionary<int, SoundResource> play_list_;
	List<SoundResource>	delete_list_;
	// id発行機
	int id_count_;

	public SoundResource GetResource(int id)
	{
		SoundResource ret = null;
		var f = play_list_.TryGetValue(id, out ret);
		if( f == false ) {
			ret = null;
		}
		return ret;
	}

	public SoundResource GetChannelResource(int ch)
	{
		SoundResource ret = null;
		var f = channel_.TryGetValue(ch, out ret);
		if( f == false ) {
			ret = null;
		}
		return ret;
	}

	public int CreateResource(AudioClip clip)
	{
		// Ids start at 0, only increase, and are never reused.
		var id = GetSoundId();
		var obj = prefab_pool_.GetObject();
		MiscUtil.SetResetTransformParent(obj.transform, transform);
		var sres = obj.GetComponent<SoundResource>();

		sres.Clip = clip;
		
		SetPlayList(id, sres);

		return id;
	}

	// チャンネル再生 エフェクトは100チャンネルくらい使用し 制作側を管理しない前提
	// bgmは再生チャンネルが１つのみという前提で運用.
	// 再生済みの音が同チャンネルに設定されたら停止する
	public void PlayChannel(SoundResource sres, int ch)
	{
		// StopChannel must run before SetChannel, because SetChannel uses Dictionary.Add, which
		// throws if the channel is still bound.
		if( ch >= 0 ){
			StopChannel(ch);
			SetChannel(ch, sres);
		}
		sres.Play();
	}


	// フェードインチャンネル再生 
	// エフェクトは100チャンネルくらい使用し 制作側を管理しない前提
	// bgmは再生チャンネルが１つのみという前提で運用.
	// 再生済みの音が同チャンネルに設定されたら停止する
	public void FadeInChannel(SoundResource sres, float second, int ch)
	{
		if( ch >= 0 ){
			StopChannel(ch);
			SetChannel(ch, sres);
		}
		// The end callback is empty. The resource stays registered until Update sees it stopped.
		sres.FadeIn(second, srs=>{
		});
	}

	/// <summary>
	/// チャンネル停止 idを返す .
	/// </summary>
	/// <returns>停止したサウンドのID場合は -1</returns>
	/// <param name="ch">ChannelId</param>
	public int StopChannel(int ch)
	{
		SoundResource sres;
		int id = -1;

		if( ch >= 0 ){
			// Stopping releases the resource, which also unbinds the channel, so the new sound can
			// take it.
			if( channel_.TryGetValue(ch, out sres) ){
				id = sres.Id;
				sres.Stop();
				Release (sres);
			}
		}
		return id;
	}

	/// <summary>
	/// チャンネルフェードアウト停止 フェードアウトが終了したら停止される. 
	/// エフェクトは100チャンネルくらい使用し 制作側を管理しない前提
	/// bgmは再生チャンネルが１つのみという前提で運用.
	/// </summary>
	/// <returns>フェードアウトを実行したサウンドのID場合は -1</returns>
	/// <param name="ch">ChannelId</param>
	public int FadeOutChannel(float second, int ch)
	{
		SoundResource sres;
		int id = -1;

		if( ch >= 0 ) {
			if( channel_.TryGetValue(ch, out sres) ) {
				id = sres.Id;
				// The resource stays bound to its channel until the fade ends; the callback then
				// releases it.
				sres.FadeOut(second, sr => {
					Release(sr);
				});
			}
		}
		return id;
	}


	// サウンドを停止する音のchアサインを変更
	/// <summary>
	/// チャンネル変更 停止サウンドIDを返す.
	/// </summary>
	/// <returns><c>true</c>, 変更されたサウンドがあるとき, <c>false</c>.</returns>
	/// <param name="id">SoundID</param>
	/// <param name="newch">NewChannelID</param>
	public bool	ChangeChannel(int id, int newch)
	{
		SoundResource sres;
		bool ret = false;

		if( play_list_.TryGetValue(id, out sres) ){
			SoundResource chres;
			// Drops the resource's old channel binding before rebinding it.
			if( channel_.TryGetValue(sres.Channel, out chres) ){
				channel_.Remove(sres.Channel);
			}
			// newch must not already be bound, or SetChannel's Dictionary.Add throws. A negative
			// newch just leaves the sound unbound.
			if( newch >= 0 ){
				SetChannel(newch, sres);
			} else {
				sres.Channel 	= newch;
			}
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// サウンド停止 
	/// </summary>
	/// <returns>停止したリソースのID 失敗時 -1</returns>
	/// <param name="id">SoundID</param>
	public int Stop(int id)
	{
		SoundResource sres;
		if( play_list_.TryGetValue(id, out sres) ){
			sres.Stop();
			Release( sres );
		} else {
			id = -1;
		}
		return id;
	}

	// サウンドが再生されていない場合に再生
	public int Play(int id)
	{
		SoundResource sres;
		// Returns -1 when the id is not, or no longer, registered.
		if( play_list_.TryGetValue(id, out sres) ){
			sres.Play();
		} else {
			id = -1;
		}
		return id;
	}

	#region private
	private int GetSoundId()
	{
		return id_count_++;
	}

	// 停止ＩＤの返却
	private void Release(SoundResource sres)
	{
		// A resource with a channel below 0 never entered channel_, so only bound ones are removed
		// there.
		if( sres.Channel >= 0 ){
			channel_.Remove(sres.Channel);
		}
		play_list_.Remove(sres.Id);
		prefab_pool_.ReleaseObject(sres.gameObject);
	}

	private void SetChannel(int ch, SoundResource sres)
	{
		sres.Channel	= ch;
		channel_.Add(ch, sres);
	}
	// 再生中リスト保持
	private void SetPlayList(int id, SoundResource sres)
	{
		sres.Id			= id;
		play_list_.Add(id, sres);
	}
	#endregion private

#region Mono
	void Awake()
	{
		// Builds the pool from the prefab at Resources path "prefab/SoundResource". The
		// SoundResource component is read from each pooled object.
		var resPre	= Resources.Load("prefab/SoundResource", typeof(GameObject)) as GameObject;
		prefab_pool_ = PrefabPool.Create(resPre, maxSoundSourceNum_g, transform);
		channel_	= new Dictionary<int, SoundResource>();
		play_list_	= new Dictionary<int, SoundResource>();
		delete_list_ = new List<SoundResource>();
	}

	void Update()
	{
		// Releases are collected first, because Release removes entries from play_list_ and a
		// Dictionary cannot be changed during foreach.
		foreach( var s in play_list_ ){
			var sres = s.Value;
			if( sres.IsResident == false && sres.isPlaying == false ){		// 常駐化じゃないかつ再生が止まってたら削除
				delete_list_.Add(sres);
			}
		}

		if( delete_list_.Count > 0 ){
			foreach(var s in delete_list_){
				Release(s);
			}
			delete_list_.Clear();
		}
	}
#endregion Mono
}

/*
 * Pooled component wrapping one AudioSource. The property setters copy volume, loop, mute and
 * priority into the source. Play, Stop, Pause, Resume and the fade methods drive it. Each state
 * change goes through Notify to the callbacks added with AddNotify, tagged with this resource's
 * Id. PoolInit resets the ids, flags and callbacks when the object is taken from the pool.
 * PoolDestroy stops running fades and sends Destruct. The source is also paused and resumed on
 * application pause and on component disable and enable.
 */
using UnityEngine;
using System.Collections;

// サウンドソースを実現するリソースクラス.
[RequireComponent(typeof(AudioSource))]
public class SoundResource : MonoBehaviour , PrefabPool.IPoolInit
{
	public enum Status{
		None,
		Setup,
		Play,
		Stop,
		Pause,
		Resume,
		Mute,
		Unmute,
		Destruct,
	}

	// フェードイン・アウトの効果時間
	const float FadeInTime_g 		= 0.6666667f;
	const float FadeOutTime_g 		= 0.6666667f;
	const float ResumeFadeInTime_g  = 0.33333334f;

	/// <summary>
	/// Becomes true once a non-null clip is assigned. Resume needs both this and b_play_.
	/// </summary>
	bool b_setup_;
	bool b_play_;
	/// <summary>
	/// Target volume. Fades scale from it, so fades end at the last Volume that was set.
	/// </summary>
	float volume_;
	bool b_loop_;
	bool b_mute_;
	/// <summary>
	/// Playback position saved when the application pauses, because PauseAudio stops the source
	/// rather than pausing it.
	/// </summary>
	int audio_time_samples_;
	int priority_;

	// ステータス通知
	Callback< int, Status > cbStatus_;


#region public
	// 一時停止
	public void Pause()
	{
		if(isPlaying){
			Audio.Pause();
			Notify(Status.Pause);
		}
	}

	// 復帰
	public void Resume()
	{
		if( b_setup_ && b_play_ ){
			Audio.Play();
			Notify(Status.Resume);
		}
	}

	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		Audio.Stop();
		b_play_ = false;
		Notify(Status.Stop);
	}

	/// <summary>
	/// フェードアウトを実行
	/// </summary>
	/// <param name="second">かかる秒数.</param>
	/// <param name="cbFadeEnd">フェードアウト終了後に実行するコールバック</param>
	public void FadeOut(float second = FadeOutTime_g, Callback <SoundResource> cbFadeEnd = null)
	{
		ReqFadeOut(second, cbFadeEnd);
		// Stop is reported at once, while the audio keeps fading until the coroutine ends, and
		// b_play_ stays true until then.
		Notify(Status.Stop);
	}

	/// <summary>
	/// 再生
	/// </summary>
	public void Play()
	{
		Audio.Play();
		b_play_ = true;
		Notify(Status.Play);
	}

	/// <summary>
	/// フェードインを実行
	/// </summary>
	/// <param name="second">かかる秒数.</param>
	/// <param name="cbFadeEnd">フェードイン終了後に実行するコールバック</param>
	public void FadeIn (float second = FadeInTime_g, Callback<SoundResource> cbFadeEnd = null)
	{
		ReqFadeIn(second, cbFadeEnd);
		Notify(Status.Play);
	}

	public void AddNotify(Callback<int, Status> cbStatus)
	{
		// Callbacks add up across calls; only PoolInit clears them.
		cbStatus_ += cbStatus;
	}
#endregion public

#region MemberAccessor
	/// <summary>
	/// During a fade, the coroutine overwrites Audio.volume every frame, so the new value is heard
	/// only once the fade finishes.
	/// </summary>
	public float Volume{ get{ return volume_; } set { Audio.volume = volume_ = value; } }
	public bool Mute{ get{ return b_mute_; } set { Audio.mute = b_mute_ = value; Notify(value ? Status.Mute : Status.Unmute);} }
	public bool Loop{ get{ return b_loop_; } set { Audio.loop = b_loop_ = value; } }
	public int TimeSamples { set{ Audio.timeSamples = value;} }
	public int Priority{ get{ return priority_; } set { priority_ = Audio.priority = value; } }
	// サウンドクリップを再生ソースに渡す
	public AudioClip Clip{ set { Audio.clip = value; if( value != null ){ b_setup_ = true; Notify(Status.Setup);} } }

	// 再生中かどうか
	public bool isPlaying { get{ return Audio.isPlaying; }}

	// 常駐化フラグ アクセサ
	public bool IsResident{ get; set; }
	public int Channel{ get; set; }
	public int Id{ get; set; }

	// 再生コンポーネントアクセサ
	public AudioSource Audio{ 
		// Fetched on every access. RequireComponent keeps the AudioSource present.
		get{ return GetComponent<AudioSource>(); } 
	}

#endregion MemberAccessor



#region IPoolInit
	public void PoolInit()
	{
		Channel 		= -1;		// no assign
		Id				= -1;
		IsResident 		= false;
		b_setup_		= false;
		b_play_			= false;
		// An empty delegate, so Notify can call cbStatus_ without a null check.
		cbStatus_		= delegate{};
	}

	// プールから参照を破棄し破棄通知.
	public void PoolDestroy()
	{
		b_setup_		= false;
		b_play_			= false;
		StopAllCoroutines();
		Notify(Status.Destruct);
	}
#endregion IPoolInit

#region private
	// 状態通知
	private void Notify(Status status)
	{
		cbStatus_(Id, status);
	}

	private void ResumeAudio()
	{
		// Restores the saved position, then fades back in over ResumeFadeInTime_g when the sound
		// was playing and is not muted.
		Audio.timeSamples = audio_time_samples_;
		if( b_mute_ ){
			// Muted, it plays on silently without a fade, so unmuting is heard.
			Audio.Play();
			return;
		}
		if( b_play_ ){
			ReqFadeIn(ResumeFadeInTime_g, null);		// フェードインリクエスト
		}
	}

	private void PauseAudio()
	{
		audio_time_samples_ = Audio.timeSamples;
		Audio.Stop();
	}

	// フェードイン開始
	private void ReqFadeIn(float second, Callback< SoundResource > cbFadeEnd)
	{
		// A fade-out still running would lower and stop the sound that fades in.
		StopAllCoroutines();
		Audio.volume = 0f;
		Audio.Play();
		StartCoroutine(_FadeIn(second, cbFadeEnd));
	}

	// フェードイン実体
	IEnumerator _FadeIn(float second, Callback< SoundResource > cbFadeEnd)
	{
		// Uses real time, so fades still run when Time.timeScale is 0.
		float startTime = Time.realtimeSinceStartup;
		float dsec = 0f;

		do{
			// Volume rises linearly. For example, with second 0.6666667 and dsec 0.3333, volume is
			// volume_ × 0.5.
			Audio.volume = volume_ * (dsec / second);
			yield return null;
			dsec = Time.realtimeSinceStartup - startTime;
		}while(dsec < second);

		// Sets the exact target, since the last loop step stops short of it.
		Audio.volume = volume_;

		if( cbFadeEnd != null ){
			cbFadeEnd( this );
		}
	}


	// フェードアウト開始
	private void ReqFadeOut(float second, Callback<SoundResource> cbFadeEnd)
	{
		Audio.volume = volume_;
		StartCoroutine(_FadeOut(second, cbFadeEnd));
	}

	// フェードアウト実体
	IEnumerator _FadeOut(float second, Callback < SoundResource > cbFadeEnd)
	{
		float startTime = Time.realtimeSinceStartup;
		float dsec = 0f;

		do{
			// Falls linearly from volume_ to 0 over the given seconds.
			Audio.volume = volume_ * (1f - (dsec / second));
			yield return null;
			dsec = Time.realtimeSinceStartup - startTime;
		}while(dsec < second);

		Audio.volume = 0f;
		// The source is stopped before the callback, so Update or the callback can release it in
		// the same frame. It is not played again on resume.
		Audio.Stop();
		b_play_ = false;

		if( cbFadeEnd != null ){
			cbFadeEnd( this );
		}
	}
#endregion private

#region Mono
	void OnApplicationPause(bool pauseStatus)
	{
		// Acts only when playback was started through Play, not after Stop.
		if(b_play_){
			if( pauseStatus ){
				PauseAudio();
			} else {
				ResumeAudio();
			}
		}
	}

	void OnEnable()
	{
		Resume ();
	}

	void OnDisable()
	{
		Pause ();
	}
#endregion Mono
}

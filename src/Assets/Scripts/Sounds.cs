/*
 * Keeps one tag-found instance that plays background music and sound effects from its child
 * AudioSources. Start sorts them: sources tagged BGM are keyed by clip name for the music calls,
 * and the rest serve as sound effect channels. The static methods forward to the instance and do
 * nothing when no object tagged Sounds exists. Pause, volume and the active track name are shared
 * state, so a track requested while paused starts on resume with the stored volume.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BGM / SE 制御クラス.
/// </summary>
public class Sounds : MonoBehaviour
{
	public const int SE_BUTTON_PRESS		= 0;  // ボタン押下
	public const int SE_PASSING_COIN		= 1;
	public const int SE_DROP_PRIZE			= 2;	// クルっと
	public const int SE_CARTRIDGE_IN		= 3;	// カートリッジ
	public const int SE_LANDING_BOSS		= 4;	// ボス着地
	public const int SE_MENU_APPEAR			= 5;	// 画面外から出てくる音
	public const int SE_MENU_DISAPPEAR		= 6;	// 画面外から引っ込む音
	public const int SE_COIN				= 7;	// コインゲット
	public const int SE_UPGRADE				= 8;	// 銃レベルアップ
	public const int SE_IS_FIRST_BULLET		= 9;	// オープニング着地の音
	
	public const float BGM_VOLUME = 0.3f;

	public AudioClip[] SoundEffects;
	
	private Dictionary<string,AudioSource> mBGMs;
	private AudioSource[] mAudioSources;
	private string mActiveBGM;
	private float mBGMVolume;
	private bool mPause;
	private static Sounds sInstance = null;

	// スタティック BGM 関数.
	public static void PlayBGM ( string iName )
	{
		Sounds sounds = GetInstance ();
		if ( sounds != null )
		{
			sounds.Detail_PlayBGM ( iName );
		}
	}

	// スタティック BGM ポーズ関数
	public static void PauseBGM ( bool iPause )
	{
		Sounds sounds = GetInstance ();
		if ( sounds != null )
		{
			sounds.Detail_PauseBGM ( iPause );
		}
	}

	// スタティック BGM 音量設定
	public static void SetBGMVolume ( float iVolume )
	{
		Sounds sounds = GetInstance ();
		if ( sounds != null )
		{
			sounds.Detail_SetBGMVolume ( iVolume );
		}
	}
	// スタティック BGM 音量設定

	// スタティック BGM ピッチ設定
	public static void SetBGMPitch(float pitch)
	{
		Sounds sounds = GetInstance ();
		if ( sounds != null )
		{
			sounds.Detail_SetPitch(pitch);
		}
	}

	
	// スタティック SE 再生要求
	public static void Play ( int iID )
	{
		Sounds sounds = GetInstance ();
		if ( sounds != null )
		{
			sounds.PlaySound ( iID );
		}
	}
	// スタティック SE 再生要求
	
	// 内部クラスインスタンス取得
	static private Sounds GetInstance ()
	{
		// The instance is looked up by tag only while none is cached.
		if ( sInstance == null )
		{
			GameObject sounds = GameObject.FindWithTag ( "Sounds" );
			if ( sounds != null ) sInstance = sounds.GetComponent<Sounds>();
		}
		return sInstance;
	}
	// 内部クラスインスタンス取得
	
	// 詳細 BGM 再生
	public void Detail_PlayBGM ( string iName )
	{
		// When BGM is muted, the call returns before stopping the current track or recording the
		// new name.
		if(GameManager.GetBGMMute() != 0) return;
		// 未知の名前だったら、停止して終わり
		if ( iName != null && !mBGMs.ContainsKey ( iName ) ) iName = null;
		
		// 元あったBGMを停止
		if ( mActiveBGM != null )
		{
			mBGMs [ mActiveBGM ].Stop ();
		}
		
		// ポーズ状態じゃなくて、再生要求だったらば、指定されたBGMを再生する。
		if ( !mPause && iName != null )
		{
			// ピッチはリセットしておく
			mBGMs [ iName ].pitch = 1;
			
			mBGMs [ iName ].Play ( );
			mBGMs [ iName ].volume = mBGMVolume;
		}
		
		// The name is kept even while paused, which lets Detail_PauseBGM(false) start it later.
		mActiveBGM = iName;
	}
	// 詳細 BGM 再生
	
	// BGMのピッチを変える
	public void Detail_SetPitch(float pitch)
	{
		// Pitch changes are ignored while paused or when no track is active. Detail_PlayBGM resets
		// the pitch to 1 for each new track.
		if ( !mPause && mActiveBGM != null )
		{
			mBGMs [ mActiveBGM ].pitch = pitch;
		}
	}
	
	// 詳細 BGM ポーズ関数
	public void Detail_PauseBGM ( bool iPause )
	{
		if ( iPause )
		{
			if ( mActiveBGM != null )
			{
				mBGMs [ mActiveBGM ].Pause ();
			}
		}
		else
		{
			if ( mActiveBGM != null )
			{
				mBGMs [ mActiveBGM ].Play ();
				mBGMs [ mActiveBGM ].volume = mBGMVolume;
			}
		}
		mPause = iPause;
	}
	// 詳細 BGM ポーズ関数
	
	// 詳細 BGM 音量設定
	public void Detail_SetBGMVolume ( float iVolume )
	{
		// The volume is stored even when it can't be applied yet. It is reapplied whenever a track
		// plays or resumes.
		mBGMVolume = iVolume;
		if ( !mPause && mActiveBGM != null )
		{
			mBGMs [ mActiveBGM ].volume = mBGMVolume;
		}
	}
	// 詳細 BGM 音量設定
	
	// 詳細 SE 再生処理
	private void PlaySound ( int iID )
	{
		if(GameManager.GetSEMute() != 0) return;
		// Uses the first idle source not tagged BGM. If every such source is busy, the effect is
		// skipped.
		for ( int i = 0; i < mAudioSources.Length; ++i )
		{
			if ( mAudioSources [ i ].tag == "BGM" )	 continue;
			if ( !mAudioSources [ i ].isPlaying )
			{
				mAudioSources [ i ].PlayOneShot ( GetAudioClip ( iID ) );
				break;
			}
		}
	}
	// 詳細 SE 再生処理
	
	// 内部処理 配列から AudioClip 取得
	private AudioClip GetAudioClip ( int iID )
	{
		// An out-of-range ID yields a null clip.
		if ( iID >= 0 && iID < SoundEffects.Length )
		{
			return SoundEffects [ iID ];
		}
		return null;
	}
	// 内部処理 配列から AudioClip 取得
	
	
	private void Awake ()
	{
		mBGMs = new Dictionary<string, AudioSource>();
		mAudioSources = null;
		mActiveBGM = null;
		mBGMVolume = 1;
		mPause = false;
	}
	private void Start ()
	{
		mAudioSources = GetComponentsInChildren<AudioSource>();
		for ( int i = 0; i < mAudioSources.Length; ++i )
		{
			if ( mAudioSources [ i ].tag == "BGM" )
			{
				mBGMs.Add ( mAudioSources [ i ].clip.name, mAudioSources [ i ] );
			}
		}
		
		// Detail_PlayBGM starts the track at the default volume of 1, and SetBGMVolume then lowers
		// it to BGM_VOLUME.
		Detail_PlayBGM("Normal");
		SetBGMVolume ( BGM_VOLUME );
		
	}
}

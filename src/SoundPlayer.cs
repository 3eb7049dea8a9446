using UnityEngine;
using System;

/// <summary>
/// Sound effects: one AudioSource for the one-shot SEs and one for the looping lock-on sound, on an
/// object of its own. Clips are Resources/Sound/&lt;SOUND_TYPE name&gt; and Resources/Sound/LockOn.
/// </summary>
public static class SoundPlayer
{
	private static AudioSource		PV_SeSource;			// SE用
	private static AudioSource		PV_LockOnSource;		// ロックオン音(ループ)
	private static AudioClip[]		PV_Clips;				// SOUND_TYPE順のクリップ
	private static float			PV_Volume = 1.0f;		// SE音量

	//============================================================
	//初期化 (again when the previous object was destroyed)
	//============================================================
	public static void Init()
	{
		if (PV_SeSource != null)
			return;

		GameObject obj				= new GameObject("SoundPlayer");
		PV_SeSource					= obj.AddComponent<AudioSource>();
		PV_LockOnSource				= obj.AddComponent<AudioSource>();
		PV_LockOnSource.clip		= Resources.Load<AudioClip>("Sound/LockOn");
		PV_LockOnSource.loop		= true;

		Array types					= Enum.GetValues(typeof(SOUND_TYPE));
		PV_Clips					= new AudioClip[types.Length];
		foreach (SOUND_TYPE type in types)
		{
			PV_Clips[(int)type]		= Resources.Load<AudioClip>("Sound/" + type);
		}
		SetSEVolume(PV_Volume);
	}

	//SE再生
	public static void PlaySE(SOUND_TYPE type)
	{
		PV_SeSource.PlayOneShot(PV_Clips[(int)type]);
	}

	//ロックオン音開始
	public static void PlayLockOnSound()
	{
		if (PV_LockOnSource.isPlaying == false)
			PV_LockOnSource.Play();
	}

	//ロックオン音停止
	public static void StopLockOnSound()
	{
		PV_LockOnSource.Stop();
	}

	//SE音量
	public static void SetSEVolume(float volume)
	{
		PV_Volume					= volume;
		PV_SeSource.volume			= volume;
		PV_LockOnSource.volume		= volume;
	}
}

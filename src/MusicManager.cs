using UnityEngine;
using DG.Tweening;

/// <summary>
/// BGM player on the audio-manager object, using its AudioSource. Clips are
/// Resources/Music/&lt;MUSIC_TYPE name&gt;.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private AudioSource		PV_Source;			// BGM用
	private float			PV_Volume;			// BGM音量

	//============================================================
	//初期化: volume from the saved setting
	//============================================================
	public void Init(PlayerPrefsManager prefs)
	{
		PV_Source			= GetComponent<AudioSource>();
		PV_Source.loop		= true;
		SetVolume(prefs.GL_AudioBgmVolume);
	}

	//BGM再生
	public void PlayMusic(MUSIC_TYPE type)
	{
		PV_Source.DOKill();
		PV_Source.clip		= Resources.Load<AudioClip>("Music/" + type);
		PV_Source.volume	= PV_Volume;
		PV_Source.Play();
	}

	//BGM停止 (fade: fade out over duration seconds first)
	public void StopMusic(bool fade, float duration)
	{
		PV_Source.DOKill();
		if (fade == false)
		{
			PV_Source.Stop();
			return;
		}
		PV_Source.DOFade(0.0f, duration).OnComplete(() =>
		{
			PV_Source.Stop();
			PV_Source.volume	= PV_Volume;
		});
	}

	//BGM音量
	public void SetVolume(float volume)
	{
		PV_Volume			= volume;
		PV_Source.volume	= volume;
	}

	//一時停止
	public void pauseMusic()
	{
		PV_Source.Pause();
	}

	//再開
	public void resumeMusic()
	{
		PV_Source.UnPause();
	}
}

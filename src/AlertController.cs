using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Boss / hexa / stealth warning. It pauses the game, blinks for DEF_ALERT_TIME of unscaled time,
/// then hides, leaves time at half speed and calls back (the callback restores normal time).
/// </summary>
public class AlertController : MonoBehaviour
{
	private const float DEF_ALERT_TIME = 1.5f;		// warning time (unscaled)
	private const float DEF_BLINK_DURATION = 0.25f;

	private Delegater PV_OnAlertEnd;
	private float PV_Time;
	private bool PV_IsAlert;

	public void StartAlert(Delegater onAlertEnd)
	{
		PV_OnAlertEnd = onAlertEnd;
		PV_Time = 0.0f;
		PV_IsAlert = true;

		gameObject.SetActive(true);
		Image image = GetComponent<Image>();
		image.DOKill();
		Color col = image.color;
		col.a = 1.0f;
		image.color = col;
		image.DOFade(0.0f, DEF_BLINK_DURATION).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

		SoundPlayer.PlaySE(SOUND_TYPE.Alert);
		Time.timeScale = 0.0f;
	}

	void Update()
	{
		if(PV_IsAlert == false)
		{
			return;
		}
		PV_Time += Time.unscaledDeltaTime;
		if(PV_Time < DEF_ALERT_TIME)
		{
			return;
		}
		Hide();
		// Invoke in the callback runs on scaled time, so time must not stay at 0
		Time.timeScale = 0.5f;
		PV_OnAlertEnd();
	}

	// aborts without the callback
	public void StopAlert()
	{
		Hide();
	}

	void Hide()
	{
		PV_IsAlert = false;
		GetComponent<Image>().DOKill();
		gameObject.SetActive(false);
	}
}

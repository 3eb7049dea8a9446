using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded-video button. A tap calls onTap, then (when a movie is needed) plays the video and
/// reports finished, skipped or failed (also when no video is ready).
/// </summary>
public class UnityAdsButtonController : MonoBehaviour
{
	private const string DEF_PLACEMENT = "rewardedVideo";

	public Button GI_Button;					// this button
	public bool GI_Enabled;						// taps do nothing while false

	private Delegater PV_OnTap;
	private Delegater PV_OnFinished;
	private Delegater PV_OnFailed;
	private Delegater PV_OnSkipped;
	private bool PV_NeedMovie = true;

	// called once per owner
	public void InitMovieButton(Delegater onTap, Delegater onFinished, Delegater onFailed, Delegater onSkipped)
	{
		PV_OnTap = onTap;
		PV_OnFinished = onFinished;
		PV_OnFailed = onFailed;
		PV_OnSkipped = onSkipped;
		GI_Button.onClick.AddListener(TapMovieButton);
	}

	// false = the tap alone, no video
	public void SetMovieStatus(bool needMovie)
	{
		PV_NeedMovie = needMovie;
	}

	void TapMovieButton()
	{
		if(GI_Enabled == false) return;

		PV_OnTap();
		if(PV_NeedMovie == false) return;

		if(Advertisement.IsReady(DEF_PLACEMENT) == false)
		{
			PV_OnFailed();
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(DEF_PLACEMENT, options);
	}

	void HandleShowResult(ShowResult result)
	{
		switch(result)
		{
			case ShowResult.Finished:
				PV_OnFinished();
				break;
			case ShowResult.Skipped:
				PV_OnSkipped();
				break;
			default:
				PV_OnFailed();
				break;
		}
	}
}

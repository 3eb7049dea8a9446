using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Crosshair effect: scales the image from GI_ScaleFrom to GI_ScaleTo and blinks its alpha in a
/// loop until StopBlink.
/// </summary>
public class ImageBlinker : MonoBehaviour
{
	private const float DEF_SCALE_DURATION = 0.3f;
	private const float DEF_BLINK_DURATION = 0.15f;

	public float GI_ScaleFrom = 1.5f;
	public float GI_ScaleTo = 1.0f;

	public void StartBlink()
	{
		transform.localScale = new Vector3(GI_ScaleFrom, GI_ScaleFrom, GI_ScaleFrom);
		transform.DOScale(GI_ScaleTo, DEF_SCALE_DURATION);
		GetComponent<Image>().DOFade(0.2f, DEF_BLINK_DURATION).SetLoops(-1, LoopType.Yoyo);
	}

	// kills the blink and restores the alpha
	public void StopBlink()
	{
		Image image = GetComponent<Image>();
		transform.DOKill();
		image.DOKill();
		Color col = image.color;
		col.a = 1.0f;
		image.color = col;
	}
}

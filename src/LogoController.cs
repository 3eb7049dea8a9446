using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Title logo effect: a star image on the logo blinks in a loop while the title is shown.
/// </summary>
public class LogoController : MonoBehaviour
{
	private const float DEF_BLINK_DURATION = 0.8f;

	public Image GI_StarImage;						// blinking star on the logo

	// start logo animation
	public void ExecTitleAnimation()
	{
		GI_StarImage.DOKill();
		Color col = GI_StarImage.color;
		col.a = 1.0f;
		GI_StarImage.color = col;
		GI_StarImage.DOFade(0.0f, DEF_BLINK_DURATION).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}

	// stop logo animation
	public void StopTitleAnimation()
	{
		GI_StarImage.DOKill();
	}
}

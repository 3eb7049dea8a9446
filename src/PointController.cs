using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A pooled score marker; it shows a number at the ball's screen position, then hides itself for
/// reuse.
/// </summary>
public class PointController : MonoBehaviour
{
	///////////////////////////////////////////////////////
	/// definition values                               ///
	///////////////////////////////////////////////////////
	protected const float	DEF_OPEN_DURATION = 0.2f;				// popup open duration
	protected const float	DEF_CLOSE_DURATION = 0.2f;				// popup close duration

	public  Image			GI_BackPanel;							// back panel
	public	Image			GI_Effect;								// effect
	public  Text			GI_PointText;							// point text

	
	///////////////////////////////////////////////////////
	/// definition routine                              ///
	///////////////////////////////////////////////////////
	// this function is call 1st after instantiate
	private void Start()
	{
	}


	// appear score baloon function
	public void AppearPointBaloon(Vector3 ball_pos, int point)
	{
		// caption set
		GI_PointText.text = point.ToString();

		// move to ball position on screen
		// The ball's world position is changed to screen pixels, which suits a screen-space
		// overlay canvas.
		var position = (Vector3)RectTransformUtility.WorldToScreenPoint(
				Camera.main, ball_pos);
		GetComponent<RectTransform>().position = position;

		StartCoroutine(StartPointAnimation(position));
    }


	// start point animation
    IEnumerator StartPointAnimation(Vector3 point_pos)
	{
		Image	image = this.gameObject.GetComponent<Image>();										// image

		// back panel
		image.rectTransform.localScale = Vector3.zero;												// scale
		image.rectTransform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);

		// effect image
		Color	col = GI_Effect.color;
		// Alpha is reset to 1 each time, because a reused marker keeps the faded value from its
		// last run.
		col.a = 1.0f;
		GI_Effect.color = col;
		GI_Effect.DOFade(0.0f, DEF_OPEN_DURATION).SetEase(Ease.InQuad).SetDelay(0.05f);

		// Held for 0.3 s: 0.2 s to scale up plus about 0.1 s of pause.
		yield return new WaitForSeconds(0.3f);

		// back image
		image.rectTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), DEF_CLOSE_DURATION).OnComplete(() => {// scale
			// Deactivating returns the marker to the pool that OverRayManager searches.
			gameObject.SetActive(false);
		});
	}
}

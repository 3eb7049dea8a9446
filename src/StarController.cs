using UnityEngine;
using DG.Tweening;

/// <summary>
/// A pooled star: it appears at the ball's screen position, flies to the star counter, adds its
/// points there and hides itself for reuse.
/// </summary>
public class StarController : MonoBehaviour
{
	private const float DEF_APPEAR_DURATION = 0.2f;		// pop in
	private const float DEF_FLY_DURATION = 0.6f;		// fly to the counter
	private const float DEF_SHRINK_DURATION = 0.2f;

	// appear star function
	public void AppearStarBaloon(Vector3 ball_pos, int point, GameManager gman, bool isLoginBonus)
	{
		transform.DOKill();

		// the overlay canvas works in screen pixels
		transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, ball_pos);
		transform.localScale = Vector3.zero;
		transform.DOScale(1.0f, DEF_APPEAR_DURATION);
		transform.DOMove(gman.GI_StarText.transform.position, DEF_FLY_DURATION).SetDelay(DEF_APPEAR_DURATION).SetEase(Ease.InQuad).OnComplete(() => {
			gman.UpdateTotalStar(point, isLoginBonus);
			// inactive stars go back to the pool
			gameObject.SetActive(false);
		});
	}

	// stop and hide without points
	public void DestroyStar()
	{
		transform.DOKill();
		gameObject.SetActive(false);
	}

	// scale to nothing and hide
	public void ShrinkStar()
	{
		transform.DOKill();
		transform.DOScale(0.0f, DEF_SHRINK_DURATION).OnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}

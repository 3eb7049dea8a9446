using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hops its button up and down in a loop while GI_IsEnabled is true.
/// </summary>
public class ButtonHopper : MonoBehaviour
{
	private const float DEF_HOP_HEIGHT = 10.0f;
	private const float DEF_HOP_DURATION = 0.4f;

	public bool GI_IsEnabled = true;

	private bool PV_IsHopping;
	private Vector3 PV_BasePos;

	void Update()
	{
		if(GI_IsEnabled == PV_IsHopping) return;

		PV_IsHopping = GI_IsEnabled;
		if(PV_IsHopping == true)
		{
			PV_BasePos = transform.localPosition;
			transform.DOLocalMove(PV_BasePos + new Vector3(0.0f, DEF_HOP_HEIGHT, 0.0f), DEF_HOP_DURATION).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		}
		else
		{
			transform.DOKill();
			transform.localPosition = PV_BasePos;
		}
	}
}

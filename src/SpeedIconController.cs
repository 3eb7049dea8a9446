using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missile-speed level shown as a gauge fill.
/// </summary>
public class SpeedIconController : MonoBehaviour
{
	public Image GI_Gauge;						// filled image

	public void SetMissileSpeed(int level)
	{
		GI_Gauge.fillAmount = (float)level / CommonConsts.GetMissileSpeedLevelMax();
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lock-on level shown as a gauge fill.
/// </summary>
public class LockOnIconController : MonoBehaviour
{
	public Image GI_Gauge;						// filled image

	public void SetLockOn(int level)
	{
		GI_Gauge.fillAmount = (float)level / CommonConsts.GetLockOnLevelMax();
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Display-only bit ball of the hexa popups: a number image and the bit images of that number.
/// </summary>
public class IntroBitBallController : MonoBehaviour
{
	public Image GI_Number;						// number image
	public Image[] GI_Bits;						// bit images, index 0 = lowest bit
	public Sprite GI_BitSpriteON;
	public Sprite GI_BitSpriteOFF;

	public void SetNumber(Sprite number)
	{
		GI_Number.sprite = number;
	}

	// bit i is lit when bit i of the number is set
	public void SetBitSprite(int number)
	{
		for(int i = 0; i < GI_Bits.Length; i++)
		{
			GI_Bits[i].sprite = ((number >> i) & 1) == 1 ? GI_BitSpriteON : GI_BitSpriteOFF;
		}
	}

	public void SetActive()
	{
		gameObject.SetActive(true);
	}
}

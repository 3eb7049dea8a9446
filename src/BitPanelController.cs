using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The player's row of bit switches. Each shown bit is a button that flips it; GL_Sum is the
/// number the lit bits make, and every change of it is reported to the scene.
/// </summary>
public class BitPanelController : MonoBehaviour
{
	private const float DEF_APPEAR_DURATION = 0.2f;

	public Button[] GI_BitButtons;				// 8 bit buttons, index 0 = lowest bit
	public Sprite GI_SpriteON;					// lit bit
	public Sprite GI_SpriteOFF;					// unlit bit

	[HideInInspector] public int GL_Sum;		// number the lit bits make

	private SceneBase PV_SceneMan;
	private bool PV_IsInit;
	private int PV_BitCount;
	private bool[] PV_Bits = new bool[8];

	// reset on the title: every bit off; listeners are added once
	public void Init(SceneBase sceneman)
	{
		PV_SceneMan = sceneman;
		for(int i = 0; i < GI_BitButtons.Length; i++)
		{
			PV_Bits[i] = false;
			SetBitSprite(i);
			if(PV_IsInit == false)
			{
				int index = i;
				GI_BitButtons[i].onClick.AddListener(() => TapBitButton(index));
			}
		}
		PV_IsInit = true;
		GL_Sum = 0;
	}

	// shows count bits (2..4, 5/6/8 for bosses); bits beyond it are turned off
	public void SetBitCount(int count, bool anime)
	{
		for(int i = 0; i < GI_BitButtons.Length; i++)
		{
			Transform bit = GI_BitButtons[i].transform;
			if(i < count)
			{
				// only newly shown bits pop in
				if(anime == true && i >= PV_BitCount)
				{
					bit.localScale = Vector3.zero;
					bit.DOScale(1.0f, DEF_APPEAR_DURATION);
				}
				bit.gameObject.SetActive(true);
			}
			else
			{
				PV_Bits[i] = false;
				SetBitSprite(i);
				bit.gameObject.SetActive(false);
			}
		}
		PV_BitCount = count;
		UpdateSum();
	}

	// a tap flips the bit
	void TapBitButton(int index)
	{
		PV_Bits[index] = !PV_Bits[index];
		SetBitSprite(index);
		UpdateSum();
	}

	void SetBitSprite(int index)
	{
		GI_BitButtons[index].GetComponent<Image>().sprite = PV_Bits[index] ? GI_SpriteON : GI_SpriteOFF;
	}

	// the scene re-runs its lock-on search when the sum changes
	void UpdateSum()
	{
		int sum = 0;
		for(int i = 0; i < PV_Bits.Length; i++)
		{
			if(PV_Bits[i] == true)
			{
				sum += 1 << i;
			}
		}
		if(sum != GL_Sum)
		{
			GL_Sum = sum;
			PV_SceneMan.ChangeBitPanel();
		}
	}
}

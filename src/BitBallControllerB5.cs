/*
 * Five-bit boss ball: besides five bit renderers, InitBallType turns on boss mode, so the base
 * class shows the number as UI text and always shows the bits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク5
public class BitBallControllerB5 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;
    public SpriteRenderer GI_Bit2;
    public SpriteRenderer GI_Bit3;
    public SpriteRenderer GI_Bit4;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_5;

        GL_BitSprite = new SpriteRenderer[5];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;
        GL_BitSprite[2] = GI_Bit2;
        GL_BitSprite[3] = GI_Bit3;
        GL_BitSprite[4] = GI_Bit4;

        // Set here because InitBitBall reads GL_BossMode right after this call to choose the
        // numeral position.
        GL_BossMode = true;
        // Also sets the boss text to 1.2 × 0.95 = 1.14 times its prefab scale.
        GL_Scale = 1.2f;            //BOSSは少し大きめに表示する
    }
}

/*
 * Six-bit boss ball: InitBallType supplies six bit renderers, lowest bit first, and turns on boss
 * mode, so the number is drawn as UI text and the bits are always shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク6
public class BitBallControllerB6 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;
    public SpriteRenderer GI_Bit2;
    public SpriteRenderer GI_Bit3;
    public SpriteRenderer GI_Bit4;
    public SpriteRenderer GI_Bit5;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_6;

        GL_BitSprite = new SpriteRenderer[6];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;
        GL_BitSprite[2] = GI_Bit2;
        GL_BitSprite[3] = GI_Bit3;
        GL_BitSprite[4] = GI_Bit4;
        GL_BitSprite[5] = GI_Bit5;

        // Must be set in InitBallType, since InitBitBall reads it right after this call.
        GL_BossMode = true;
        // Also sets the boss text to 1.14 times its prefab scale.
        GL_Scale = 1.2f;            //BOSSは少し大きめに表示する
    }
}

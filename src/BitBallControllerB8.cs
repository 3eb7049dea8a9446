/*
 * Eight-bit boss ball, the largest shown: eight bit renderers cover bits 0-7, boss mode draws the
 * number as UI text, and the ball is scaled up more than the other bosses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク8
public class BitBallControllerB8 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;
    public SpriteRenderer GI_Bit2;
    public SpriteRenderer GI_Bit3;
    public SpriteRenderer GI_Bit4;
    public SpriteRenderer GI_Bit5;
    public SpriteRenderer GI_Bit6;
    public SpriteRenderer GI_Bit7;


    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_8;

        GL_BitSprite = new SpriteRenderer[8];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;
        GL_BitSprite[2] = GI_Bit2;
        GL_BitSprite[3] = GI_Bit3;
        GL_BitSprite[4] = GI_Bit4;
        GL_BitSprite[5] = GI_Bit5;
        GL_BitSprite[6] = GI_Bit6;
        GL_BitSprite[7] = GI_Bit7;

        // For example, with a chapter BallScale of 0.5, SetScale tweens the ball to 0.8, and the
        // boss text becomes 1.6 × 0.95 = 1.52 times its prefab scale.
        GL_Scale = 1.6f;            //BOSSは少し大きめに表示する
        // Set before InitBallType returns, which is all InitBitBall needs before reading it.
        GL_BossMode = true;
    }
}

/*
 * Rank-one ball whose single bit renderer shows only the lowest bit of the number, at normal scale
 * and without boss mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク１
public class BitBallControllerB1 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    /// <summary>
    /// Called by InitBitBall only on this instance's first use.
    /// </summary>
    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_1;

        GL_BitSprite = new SpriteRenderer[1];
        GL_BitSprite[0] = GI_Bit0;

        GL_Scale = 1.0f;
    }
}

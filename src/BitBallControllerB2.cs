/*
 * Two-bit ball at normal scale: InitBallType gives the base class two renderers, lowest bit first,
 * so numbers 0-3 show in full.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク２
public class BitBallControllerB2 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    /// <summary>
    /// Called only on the first InitBitBall of this instance.
    /// </summary>
    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_2;

        GL_BitSprite = new SpriteRenderer[2];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;

        GL_Scale = 1.0f;
    }
}

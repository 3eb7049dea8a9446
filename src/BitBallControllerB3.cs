/*
 * Three-bit ball at normal scale, not a boss; its renderers show bits 0-2, so 6 appears as OFF,
 * ON, ON.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク３
public class BitBallControllerB3 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;
    public SpriteRenderer GI_Bit2;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    /// <summary>
    /// Runs once, on the first InitBitBall; the array order sets which bit each renderer shows.
    /// </summary>
    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_3;

        GL_BitSprite = new SpriteRenderer[3];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;
        GL_BitSprite[2] = GI_Bit2;

        GL_Scale = 1.0f;
    }
}

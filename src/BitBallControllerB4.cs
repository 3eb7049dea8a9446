/*
 * Four-bit ball at normal scale; its renderers cover bits 0-3, matching the 16-entry numeral table
 * the base class indexes with the number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//ランク４
public class BitBallControllerB4 : BitBallController
{
    // Inspector
    public SpriteRenderer GI_Bit0;
    public SpriteRenderer GI_Bit1;
    public SpriteRenderer GI_Bit2;
    public SpriteRenderer GI_Bit3;

    //============================================================
    // Start()
    //============================================================
    void Start()
    {
    }

    /// <summary>
    /// The base class keeps showing the numeral sprite for BIT_4 even when boss mode is on.
    /// </summary>
    public override void InitBallType()
    {
        GL_BitType = BIT_TYPE.BIT_4;

        GL_BitSprite = new SpriteRenderer[4];
        GL_BitSprite[0] = GI_Bit0;
        GL_BitSprite[1] = GI_Bit1;
        GL_BitSprite[2] = GI_Bit2;
        GL_BitSprite[3] = GI_Bit3;

        GL_Scale = 1.0f;
    }
}

/*
 * Drives one ball that shows a number both as a row of ON/OFF bit sprites and as a numeral sprite
 * or, on boss balls, as UI text. InitBitBall is called each time the ball is reused. Its first
 * call does one-time setup and asks the subclass's InitBallType for bit renderers, scale and boss
 * flag. Every call refreshes the stage settings, the number display and the scale, then marks the
 * ball living. While living, Update keeps the detached content, shadow and boss text on the
 * physics body, and FixedUpdate applies the launch force once. DestroyBall ends the living state
 * and hides everything, optionally after a shrink tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GoogleMobileAds.Api;

/// <summary>
/// Subclasses override InitBallType to supply GL_BitType, GL_BitSprite, GL_Scale and, for bosses,
/// GL_BossMode.
/// </summary>
public class BitBallController : MonoBehaviour
{
    /// <summary>
    /// Seconds for the grow tween in SetScale.
    /// </summary>
    private const float DEF_BALL_APPEAR_DURATION = 0.2f;
    /// <summary>
    /// Seconds for the shrink tween in DestroyBall.
    /// </summary>
    private const float DEF_BALL_HIDE_DURATION = 0.3f;

    // Inspector
    public GameObject       GI_Shadow = null;
    /// <summary>
    /// Reparented under GL_BitBallTop on first init, so Update copies this object's local position
    /// onto it every living frame.
    /// </summary>
    public GameObject       GI_ContentTop = null;                           // 親GameObject

    public SpriteRenderer   GI_Number = null;                               // 数値を表す画像
    public SpriteRenderer   GI_NumberLow = null;                            // 数値を表す画像
    public SpriteRenderer   GI_NumberHigh = null;                           // 数値を表す画像
    public GameObject       GI_BossText = null;

    public Sprite           GI_BitSpriteON = null;
    public Sprite           GI_BitSpriteOFF = null;                         // ON/OFFで変化するスプライト

    /// <summary>
    /// Slots 00-15 and 0A-0F are alternatives for table entries 10-15; InitBitBall picks one set
    /// per chapter.
    /// </summary>
    public Sprite           GI_NumSprite_00 = null;
    public Sprite           GI_NumSprite_01 = null;
    public Sprite           GI_NumSprite_02 = null;
    public Sprite           GI_NumSprite_03 = null;
    public Sprite           GI_NumSprite_04 = null;
    public Sprite           GI_NumSprite_05 = null;
    public Sprite           GI_NumSprite_06 = null;
    public Sprite           GI_NumSprite_07 = null;
    public Sprite           GI_NumSprite_08 = null;
    public Sprite           GI_NumSprite_09 = null;
    public Sprite           GI_NumSprite_10 = null;
    public Sprite           GI_NumSprite_11 = null;
    public Sprite           GI_NumSprite_12 = null;
    public Sprite           GI_NumSprite_13 = null;
    public Sprite           GI_NumSprite_14 = null;
    public Sprite           GI_NumSprite_15 = null;
    public Sprite           GI_NumSprite_0A = null;
    public Sprite           GI_NumSprite_0B = null;
    public Sprite           GI_NumSprite_0C = null;
    public Sprite           GI_NumSprite_0D = null;
    public Sprite           GI_NumSprite_0E = null;
    public Sprite           GI_NumSprite_0F = null;


    // Internal variable
    [HideInInspector]
    public GameObject       GL_BitBallTop;                                  // BitBallTopオブジェクト
    /// <summary>
    /// Set only in InitBitBall; Update measures GL_Distance against this stored value.
    /// </summary>
    [HideInInspector]
    public Vector3          GL_BitRoboPos;                                  // ビットロボの位置
    [HideInInspector]
    public BIT_TYPE         GL_BitType;
    [HideInInspector]
    public int              GL_BallNumber;
    [HideInInspector]
    public float            GL_Distance;                                    // ビットロボとビット間の距離
    /// <summary>
    /// True while the ball's world y is below CommonConsts.GL_VisiblePosY, recomputed every living
    /// frame.
    /// </summary>
    [HideInInspector]
    public bool             GL_Visible;                                     // 表示範囲内
    [HideInInspector]
    public bool             GL_LockOn;
    /// <summary>
    /// Set by the subclass in InitBallType; multiplies the chapter ball scale in SetScale and the
    /// boss text scale.
    /// </summary>
    [HideInInspector]
    public float            GL_Scale;                                       // ランク別にスケーリングする
    /// <summary>
    /// Numeral local y captured on first init, before SetBitVisible can move it to zero, so it can
    /// be restored later.
    /// </summary>
    [HideInInspector]
    public float            GL_NumberPosY;                                  // ビットナンバーの表示位置

    /// <summary>
    /// Set by boss subclasses; switches the number to UI text and keeps bit sprites shown whatever
    /// the chapter says.
    /// </summary>
    [HideInInspector]
    public bool             GL_BossMode;
    [HideInInspector]
    public bool             GL_IsHexaMode;
    /// <summary>
    /// Inverse of the chapter's BitVisible, refreshed on every InitBitBall.
    /// </summary>
    [HideInInspector]
    public bool             GL_isStealth;
    [HideInInspector]
    public ChapterParameter GL_ChapterParam;                                // 最初に呼ばれるステージパラメータ

    [HideInInspector]
    public SpriteRenderer[] GL_BitSprite;
    /// <summary>
    /// 16-entry table indexed by GL_BallNumber; entries 0-9 are filled once, 10-15 on every init.
    /// </summary>
    [HideInInspector]
    public Sprite[]         GL_NumberSprite;
    [HideInInspector]
    public SceneBase        GL_SceneMan;
    [HideInInspector]
    public Canvas           GL_BossCanvas;
    /// <summary>
    /// Created lazily on the first boss init and reused on later inits of this ball.
    /// </summary>
    [HideInInspector]
    public Text             GL_BossText;
    /// <summary>
    /// Prefab scale of the boss text, kept so repeated inits multiply from it instead of
    /// compounding.
    /// </summary>
    [HideInInspector]
    public Vector3           GL_BossTextScale;

    [HideInInspector]
    public ParticleSystem   GL_DestroyEffect;                               // 破壊エフェクト
    [HideInInspector]
    public ParticleSystem   GL_BossDestroyEffect;                           // ボスの破壊エフェクト
    [HideInInspector]
    public StageHardController  GL_HardCon;                                 // ビットボールの壊れるブロック


    // Private Variable
    private bool            PV_IsInit = false;                              // 初期化しているか？
    /// <summary>
    /// Gate for Update and FixedUpdate; set at the end of InitBitBall and cleared by DestroyBall.
    /// </summary>
    private bool            PV_IsLiving = false;
    /// <summary>
    /// Requests one launch impulse on the next physics step.
    /// </summary>
    private bool            PV_ForceFlag;
    /// <summary>
    /// Shadow x scale as first seen, the base for shadow sizing in SetScale.
    /// </summary>
    private float           PV_InitShadowScale;
    private Vector2         PV_InitForce;

    // 表示内の座標
    private Vector3         PV_ShadowPos = new Vector3( 0.06f, -0.09f, 0.0f );

   
    ////////////////////////////////////////
    // Start
    ////////////////////////////////////////
    private void Start()
    {
        //初期化はPrefabでやるとObjectPoolで
        //ObjectPlaceしているビットが機能しなくなる
    }

    ////////////////////////////////////////
    // Update
    ////////////////////////////////////////
    void Update()
    {
        if( !PV_IsLiving ) return;

        //===========================================================
        // ビット位置計算
        //===========================================================

        // 画面上にいるかどうか調べる
        if( gameObject.transform.position.y < CommonConsts.GL_VisiblePosY )
        {
            GL_Visible = true;
        }
        else
        {
            GL_Visible = false;
        }

        // ビットロボとの距離
        GL_Distance = Vector3.Distance( GL_BitRoboPos, gameObject.transform.position );

        //===========================================================
        // 位置合わせ
        //===========================================================
        GI_ContentTop.transform.localPosition = gameObject.transform.localPosition;

        // The shadow copies the rotation and sits at the fixed offset (0.06, -0.09) from the ball.
        GI_Shadow.transform.localRotation = gameObject.transform.localRotation;
        GI_Shadow.transform.localPosition = gameObject.transform.localPosition + PV_ShadowPos;


        // ボスの場合、数字がずれないように
        if( GL_BossMode && GL_BitType != BIT_TYPE.BIT_4 )
        {
            // The text sits on a separate canvas, so it is moved in world space each frame to stay
            // over the ball.
            GL_BossText.gameObject.transform.position = gameObject.transform.position;
        }
    }

    ///////////////////////////////////////////
    //  FixedUpdate
    ///////////////////////////////////////////
    void FixedUpdate()
    {
        if( !PV_IsLiving ) return;

        //Force付与
        //　Start()だと生成順序があるため効いていても落ちる時がある。
        if( PV_ForceFlag )
        {
            // Impulse direction and size come from the caller; spin is random between -40 and 40
            // degrees per second.
            Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
            rb.AddForce( PV_InitForce );      //ランダム要素を独自に追加
            rb.angularVelocity = UnityEngine.Random.Range(-40.0f, 40.0f);

            // Cleared so the force is applied once per InitBitBall.
            PV_ForceFlag = false;
        }
    }

    //============================================================
    //  ビット初期化
    //============================================================
    public void InitBitBall(
        SceneBase sceneman,
        GameObject top,
        Vector3 robopos,
        int number,
        ChapterParameter chapter,
        Vector2 init_force,
        Canvas bosscan,
        StageHardController hardcon
    )
    {
        // References and number are overwritten on every call, so a reused ball takes nothing from
        // its previous life.
        GL_SceneMan = sceneman;
        GL_BitBallTop = top;
        GL_BitRoboPos = robopos;
        GL_BallNumber = number;
        GL_ChapterParam = chapter;
        GL_Visible = false;
        GL_LockOn = false;
        GL_BossCanvas = bosscan;
        GL_HardCon = hardcon;

        PV_InitForce = init_force;
        // The force waits for FixedUpdate rather than being applied here.
        PV_ForceFlag = true;

        // BitType毎に処理を別ける部分をここに集約
        if( !PV_IsInit )
        {
            // ビットの代表スプライトをセット
            PV_InitShadowScale = GI_Shadow.transform.localScale.x;

            // 親を再セットしておく必要がある。
            GI_ContentTop.transform.SetParent( GL_BitBallTop.transform, true );
            GI_Shadow.transform.SetParent( GL_BitBallTop.transform, true );

            // Entries 10-15 stay null until the per-chapter step below fills them.
            GL_NumberSprite = new Sprite[16];
            GL_NumberSprite[0] = GI_NumSprite_00;
            GL_NumberSprite[1] = GI_NumSprite_01;
            GL_NumberSprite[2] = GI_NumSprite_02;
            GL_NumberSprite[3] = GI_NumSprite_03;
            GL_NumberSprite[4] = GI_NumSprite_04;
            GL_NumberSprite[5] = GI_NumSprite_05;
            GL_NumberSprite[6] = GI_NumSprite_06;
            GL_NumberSprite[7] = GI_NumSprite_07;
            GL_NumberSprite[8] = GI_NumSprite_08;
            GL_NumberSprite[9] = GI_NumSprite_09;

            //ビットの種類
            InitBallType();

            //数字表示位置
            if( GL_BossMode )
            {
                // InitBallType has just run, so GL_BossMode already holds the subclass's value
                // here.
                GL_NumberPosY = GI_NumberHigh.transform.localPosition.y;
            }
            else
            {
                GL_NumberPosY = GI_Number.transform.localPosition.y;
            }

            // Later calls skip this block, so the renderers, the scale and the captured positions
            // come from the first call only.
            PV_IsInit = true;
        }

        // 状態遷移開始時にステージ情報取得
        GL_IsHexaMode = GL_ChapterParam.HexaMode;
        if( GL_ChapterParam.BitVisible )
        {
            GL_isStealth = false;
        }
        else
        {
            GL_isStealth = true;
        }

        // For example, number 12 shows GI_NumSprite_12 normally and GI_NumSprite_0C in hex mode.
        if( !GL_ChapterParam.HexaMode )
        {
            GL_NumberSprite[10] = GI_NumSprite_10;
            GL_NumberSprite[11] = GI_NumSprite_11;
            GL_NumberSprite[12] = GI_NumSprite_12;
            GL_NumberSprite[13] = GI_NumSprite_13;
            GL_NumberSprite[14] = GI_NumSprite_14;
            GL_NumberSprite[15] = GI_NumSprite_15;
        }
        else
        {
            GL_NumberSprite[10] = GI_NumSprite_0A;
            GL_NumberSprite[11] = GI_NumSprite_0B;
            GL_NumberSprite[12] = GI_NumSprite_0C;
            GL_NumberSprite[13] = GI_NumSprite_0D;
            GL_NumberSprite[14] = GI_NumSprite_0E;
            GL_NumberSprite[15] = GI_NumSprite_0F;
        }

        // BOSSビットなら数字部分は非表示
        if( !GL_BossMode || GL_BitType == BIT_TYPE.BIT_4 )
        {
            // GL_BallNumber indexes the 16-entry table, so on this path it must be within 0-15.
            GI_Number.sprite = GL_NumberSprite[GL_BallNumber];
        }
        else
        {
            // Boss balls hide both numeral renderers and show the number as UI text instead.
            GI_NumberLow.gameObject.SetActive( false );
            GI_NumberHigh.gameObject.SetActive( false );

            if( GL_BossText == null )
            {
                GameObject obj;
                // SetParent with false keeps the prefab's local layout under the boss canvas.
                obj = GameObject.Instantiate( GI_BossText );
                obj.transform.SetParent( GL_BossCanvas.transform, false );

                GL_BossText = obj.GetComponent<Text>();
                GL_BossTextScale = GL_BossText.transform.localScale;
            }

            GL_BossText.gameObject.SetActive( true );
            // For example, GL_Scale 1.2 gives 1.14 times the prefab text scale.
            GL_BossText.transform.localScale = GL_BossTextScale * ( GL_Scale * 0.95f );
            GL_BossText.transform.position = gameObject.transform.position;

            if( !GL_ChapterParam.HexaMode )
            {
                GL_BossText.text = GL_BallNumber.ToString();
            }
            else
            {
                // X2 gives at least two upper-case hex digits: 26 becomes 1A and 5 becomes 05.
                GL_BossText.text = GL_BallNumber.ToString( "X2" );
            }
        }

        // Bit sprites and their visibility are set before the ball is marked living and activated.
        SetBitSprite();

        PV_IsLiving = true;

        gameObject.SetActive( true );
        GI_ContentTop.SetActive( true );
        GI_Shadow.SetActive( true );
        // Aligns the detached parts at once so they don't show at stale positions until the next
        // Update.
        GI_ContentTop.transform.localPosition = gameObject.transform.localPosition;
        GI_Shadow.transform.localPosition = gameObject.transform.localPosition + PV_ShadowPos;

        SetScale( GL_Scale );
    }

    //== 派生クラス用関数
    public virtual void InitBallType()
    {
    }

    //== サイズ調整
    public void SetScale( float type_scale )
    {
        float scale;
        float shadow;

        // For example, BallScale 0.5 and type_scale 1.2 give 0.6; with an initial shadow scale of
        // 0.8 the shadow tweens to 0.48.
        scale = ( GL_ChapterParam.BallScale ) * type_scale;
        shadow = PV_InitShadowScale * ( scale );

        // DOScale tweens all axes from the current scale, so after an animated DestroyBall has
        // left it at zero this plays as a grow-in.
        gameObject.transform.DOScale( scale, DEF_BALL_APPEAR_DURATION );
        GI_ContentTop.transform.DOScale( scale, DEF_BALL_APPEAR_DURATION );
        GI_Shadow.transform.DOScale( shadow, DEF_BALL_APPEAR_DURATION );
    }

    //== ビットのON/OFF
    public void SetBitSprite()
    {
        // Non-boss balls follow the chapter's visibility; boss balls always show their bits.
        if( !GL_BossMode )
        {
            SetBitVisible( GL_ChapterParam.BitVisible );
        }
        else
        {
            SetBitVisible( true );
        }

        int bit_ON;

        bit_ON = 1;
        // Sprite i shows bit i, least significant first: number 5 on three sprites gives ON, OFF,
        // ON, and bits beyond the sprite count are not shown.
        for( int i = 0; i < GL_BitSprite.Length; i++ )
        {
            if( ( GL_BallNumber & bit_ON ) == 0 )
            {
                GL_BitSprite[i].sprite = GI_BitSpriteOFF;
            }
            else
            {
                GL_BitSprite[i].sprite = GI_BitSpriteON;
            }
            bit_ON = bit_ON * 2;
        }
    }

    /// <summary>
    /// ビットを破壊する関数
    /// </summary>
    /// <param name="anime"></param>
    /// <param name="effect"></param>
    /// <param name="boss"></param>
    public void DestroyBall( bool anime, bool effect, bool boss )
    {
        //エフェクト実行
        if( effect )
        {
            // Each effect is moved to the ball's local position and replayed with its children; a
            // null effect is skipped.
            if( boss )
            {
                if( GL_BossDestroyEffect != null )
                {
                    GL_BossDestroyEffect.gameObject.SetActive( true );
                    GL_BossDestroyEffect.gameObject.transform.localPosition = gameObject.transform.localPosition;
                    GL_BossDestroyEffect.Play( true );
                }
            }
            else
            {
                if( GL_DestroyEffect != null )
                {
                    GL_DestroyEffect.gameObject.SetActive( true );
                    GL_DestroyEffect.gameObject.transform.localPosition = gameObject.transform.localPosition;
                    GL_DestroyEffect.Play( true );
                }
            }
        }

        // Stops Update and FixedUpdate at once, even while the shrink tween runs.
        PV_IsLiving = false;

        // Without animation, every part, including any boss text, is deactivated immediately.
        if( !anime )
        {
            GI_ContentTop.SetActive( false );
            GI_Shadow.SetActive( false );
            gameObject.SetActive( false );
            if( GL_BossText != null )
            {
                GL_BossText.gameObject.SetActive( false );
            }
        }
        else
        {
            GI_ContentTop.transform.DOScale( 0.0f, DEF_BALL_HIDE_DURATION );
            GI_Shadow.transform.DOScale( 0.0f, DEF_BALL_HIDE_DURATION );

            // With animation, the parts are deactivated only when the 0.3 s shrink completes.
            gameObject.transform.DOScale( 0.0f, DEF_BALL_HIDE_DURATION ).OnComplete( () =>
            {
                GI_ContentTop.SetActive( false );
                GI_Shadow.SetActive( false );
                gameObject.SetActive( false );
                if( GL_BossText != null )
                {
                    GL_BossText.gameObject.SetActive( false );
                }
            } );
        }
    }

    ////// ビットの表示と非表示の切り替えテスト
    public void SetBitVisible( bool visible )
    {
        if( !visible )
        {
            // Hides every bit renderer the subclass supplied.
            for( int i = 0; i < GL_BitSprite.Length; i++ )
            {
                GL_BitSprite[i].gameObject.SetActive( false );
            }

            if( !GL_BossMode )
            {
                // ビットロボの上に数字を表示をしたいので移動させる
                GI_Number.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
             for( int i = 0; i < GL_BitSprite.Length; i++ )
            {
                GL_BitSprite[i].gameObject.SetActive( true );
            }

            if( !GL_BossMode )
            {
                // 表示位置をデフォルトへ戻す
                Vector3 pos;
                // Only y goes back to GL_NumberPosY; x and z keep their current values.
                pos = GI_Number.transform.localPosition;
                pos.y = GL_NumberPosY;
                GI_Number.transform.localPosition = pos;
            }
        }
    }

    // ボールがぶつかった時の処理
    private void OnCollisionEnter2D( Collision2D collision )
    {
        // Only objects tagged HARD-BROKEN are passed on, and only when a hard-block controller was
        // given at init.
        if( collision.gameObject.CompareTag( "HARD-BROKEN" ) && GL_HardCon != null )
        {
            GL_HardCon.HitPinsFromBitBall( collision.gameObject );

        }
    }
}

/*
 * Builds and runs the obstacle pins of hard stages. InitHardStagePins creates, once, three pools
 * of hidden pins (15 for horizontal rows, 15 for vertical columns and 156 for shields) plus 10 hit
 * particle systems. SetHardPins picks one layout by PINS_TYPE and shows it, and TerminateStage
 * shrinks it away and resets the type. Update either scrolls the moving layouts or, once
 * StartPinScale has run, pulses the shield pins. HitPinsFromBitBall counts hits on shield pins and
 * breaks them with a fade, a sound and a particle effect. Pins are structs held in lists, so every
 * change is read, edited and written back by index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StageHardController : MonoBehaviour
{
    /// <summary>
    /// The direction a pin scrolls in; vertical-layout pins get NONE and shield pins get UP.
    /// </summary>
    private enum PIN_DIR
    {
        NONE,
        LEFT,
        RIGHT,
        UP
    }

    /// <summary>
    /// One pin's state. PosX and PosY are the home position set by InitHardStagePins, ScaleY and
    /// ScaleDir drive the shield pulse, and HitPoint counts the hits left on a shield pin.
    /// </summary>
    private struct stStagePin
    {
        public bool Enabled;
        public GameObject Target;
        public int HitPoint;
        public PIN_DIR Dir;
        public int Line;
        public float PosX;
        public float PosY;
        public float ScaleY;
        public bool ScaleDir;
    }
    /// <summary>
    /// Size of the hit-effect pool; PV_EffectIndex cycles through it.
    /// </summary>
    private const int DEF_EFFECT_COUNT = 10;
    public GameObject GI_HorizTop;
    public GameObject GI_VertTop;
    public GameObject GI_ShieldTop;
    public GameObject GI_PinNormalPrefab;
    public GameObject GI_PinBrokenPrefab;
    public GameObject GI_PinEffectPrefab;
    public Sprite GI_NormalSprite;
    public Sprite GI_BrokenSprite;
    /// <summary>
    /// Seconds since the last break sound; it grows every frame in Update.
    /// </summary>
    private float PV_SoundInterval;

    private bool PV_IsInit;
    /// <summary>
    /// Set by SetFormHorizon and SetFormVertical and cleared by their Terminate methods. While it
    /// is false, Update runs the shield pulse instead of scrolling.
    /// </summary>
    private bool PV_IsMoving;
    /// <summary>
    /// Set by StartPinScale one second after a shield layout appears, and cleared by
    /// TerminateStage.
    /// </summary>
    private bool PV_IsShield;
    private int PV_StageNumber;
    private int PV_EffectIndex;
    private PINS_TYPE PV_PinsType;
    private List<stStagePin> PV_ArrHorz;
    private List<stStagePin> PV_ArrVert;
    private List<stStagePin> PV_ArrShield;
    private List<ParticleSystem> PV_ArrEffect;

    void Start()
    {

    }

    void Update()
    {
        PV_SoundInterval += Time.deltaTime;

        if (PV_IsMoving == false)
        {
            if (PV_IsShield == true)
            {
                for(int ii=0; ii<PV_ArrShield.Count; ii++)
                {
                    stStagePin com = PV_ArrShield[ii];
                    // A broken pin keeps its break tween's scale.
                    if (com.Enabled == false)
                    {
                        continue;
                    }
                    // ScaleY moves 0.03 per frame, not per second, bouncing between 0.6 and 0.85.
                    // A starting value below 0.6, from the random 0.3 to 0.75 set at init, either
                    // snaps to 0.6 or climbs from where it is.
                    float y = com.ScaleY;
                    float xx = 0.75f;
                    if (com.ScaleDir == true)
                    {
                        y += 0.03f;
                        if (y > 0.85f)
                        {
                            y = 0.85f;
                            com.ScaleDir = false;
                        }
                    }
                    else
                    {
                        y -= 0.03f;
                        if (y < 0.6f)
                        {
                            y = 0.6f;
                            com.ScaleDir = true;
                        }
                    }
                    // Width follows height. At y 0.6, xx is -0.07, so the x scale is 0.68; at y
                    // 0.85, xx is 0.02, so the x scale is 0.77.
                    xx = ((y - 0.6f) * 0.6f) - 0.07f;
                    com.ScaleY = y;
                    // Written back before the transform change because the list holds struct
                    // copies.
                    PV_ArrShield[ii] = com;
                    com.Target.transform.localScale = new Vector3(0.75f + xx, com.ScaleY, 0.75f);
                }
            }
            return;
        }

        switch (PV_PinsType)
        {
            case PINS_TYPE.MOVE_HORIZ:
                for (int ii = 0; ii < PV_ArrHorz.Count; ii++)
                {
                    // Pins move 1 unit a second. A pin that passes 6.25 on one side jumps to 6.25
                    // on the other, a 12.5 span that matches five pins 2.5 apart, so each row
                    // loops.
                    Vector3 mov = PV_ArrHorz[ii].Target.transform.localPosition;
                    if (PV_ArrHorz[ii].Dir == PIN_DIR.RIGHT)
                    {
                        mov.x += 1 * Time.deltaTime;
                        if (mov.x > 6.25f)
                        {
                            mov.x = -6.25f;
                        }
                    }
                    else
                    {
                        mov.x -= 1 * Time.deltaTime;
                        if (mov.x < -6.25f)
                        {
                            mov.x = 6.25f;
                        }
                    }
                    PV_ArrHorz[ii].Target.transform.localPosition = mov;
                }
                break;
            case PINS_TYPE.MOVE_VERT:
                for (int ii = 0; ii < PV_ArrVert.Count; ii++)
                {
                    Vector3 mov = PV_ArrVert[ii].Target.transform.localPosition;
                    // Columns only rise; a pin that passes 9 reappears at -7.
                    mov.y += 1 * Time.deltaTime;
                    if (mov.y > 9.0f)
                    {
                        mov.y = -7.0f;
                    }
                    PV_ArrVert[ii].Target.transform.localPosition = mov;
                }
                break;
        }
    }

    public void InitHardStagePins()
    {
        // Guard so that a second call does not build the pools again; this must run before
        // SetHardPins, which uses the lists.
        if (PV_IsInit == true)
        {
            return;
        }

        PV_IsInit = true;

        // [0] Postion X
        PV_ArrHorz = new List<stStagePin>();
        float px = 0;
        PIN_DIR dir = PIN_DIR.LEFT;
        // Three rows 2 apart, each with five pins 2.5 apart. Rows 0 and 2 span x -5 to 5 and move
        // left; row 1 is shifted by -1.25 and moves right.
        for(int lno=0; lno<3; lno++)
        {
            px = 0f;
            dir = PIN_DIR.LEFT;
            if (lno == 1)
            {
                px = -1.25f;
                dir = PIN_DIR.RIGHT;
            }
            for (int px_c=0; px_c<5; px_c++)
            {
                Vector3 pos = new Vector3((px_c - 2) * 2.5f + px, lno * 2.0f, 0f);
                GameObject gg = Instantiate(GI_PinNormalPrefab);
                gg.transform.SetParent(GI_HorizTop.transform, false);
                gg.transform.localPosition = pos;
                stStagePin work = new stStagePin
                {
                    Enabled = true,
                    Target = gg,
                    HitPoint = 0,
                    Dir = dir,
                    Line = lno,
                    PosX = pos.x,
                    PosY = pos.y
                };
                PV_ArrHorz.Add(work);
            }
        }

        // [1] Position Y
        PV_ArrVert = new List<stStagePin>();
        // Six rows 2.4 apart, from y -4.8 to 7.2. Even rows hold three pins at x -2.8, 0 and 2.8;
        // odd rows skip the third pin and hold two, at -1.4 and 1.4.
        for (int lno=0;lno < 6; lno ++)
        {
            px = 0f;
            if (lno == 1 || lno == 3 || lno == 5)
            {
                px = 1.4f;
            }
            for (int px_c = 0; px_c < 3; px_c++)
            {
                if(px > 0f && px_c == 2)
                {
                    continue;
                }
                Vector3 pos = new Vector3((px_c - 1) * 2.8f + px, (lno - 2) * 2.4f, 0);
                GameObject gg = Instantiate(GI_PinNormalPrefab);
                gg.transform.SetParent(GI_VertTop.transform, false);
                gg.transform.localPosition = pos;
                stStagePin work = new stStagePin
                {
                    Enabled = true,
                    Target = gg,
                    HitPoint = 0,
                    Dir = PIN_DIR.NONE,
                    Line = lno,
                    PosX = pos.x,
                    PosY = pos.y
                };
                PV_ArrVert.Add(work);
            }
        }

        // [2] Broken Shield
        PV_ArrShield = new List<stStagePin>();
        // 6 by 26 shield pins whose positions are overwritten by each shield layout. Each pin gets
        // a random pulse start and a 50 percent chance of either direction, so the pins pulse out
        // of step.
        for (int lno = 0; lno < 6; lno++)
        {
            for (int px_c = 0; px_c < 26; px_c++)
            {
                Vector3 pos = new Vector3((px_c - 15) * (0.52f) + px, lno * (0.52f), 0);
                GameObject gg = Instantiate(GI_PinBrokenPrefab);
                gg.transform.SetParent(GI_ShieldTop.transform, false);
                gg.transform.localPosition = pos;
                stStagePin work = new stStagePin
                {
                    Enabled = true,
                    Target = gg,
                    HitPoint = 3,
                    Dir = PIN_DIR.UP,
                    Line = lno,
                    PosX = pos.x,
                    PosY = pos.y,
                    ScaleDir = true,
                    ScaleY = Random.Range(0.3f, 0.75f)
                };
                if (Random.Range(0, 100) < 50)
                {
                    work.ScaleDir = false;
                }
                PV_ArrShield.Add(work);
            }
        }

        // [3] Hit Effect
        PV_ArrEffect = new List<ParticleSystem>();
        // Effects are parented to the shield root so that a pin's local position can be copied to
        // them directly.
        for (int ii=0; ii<DEF_EFFECT_COUNT; ii++)
        {
            GameObject gg = Instantiate(GI_PinEffectPrefab);
            gg.transform.SetParent(GI_ShieldTop.transform, false);
            ParticleSystem part = gg.GetComponent<ParticleSystem>();
            PV_ArrEffect.Add(part);
            gg.SetActive(false);
        }

        // Everything starts hidden; SetHardPins shows one root.
        PV_IsMoving = false;
        GI_HorizTop.SetActive(false);
        GI_VertTop.SetActive(false);
        GI_ShieldTop.SetActive(false);
    }

    public void SetHardPins(PINS_TYPE type)
    {
        // Stored so that Update and TerminateStage know which layout is active; types not listed
        // here leave every root hidden.
        PV_PinsType = type;
        switch(type)
        {
            case PINS_TYPE.MOVE_HORIZ:
                SetFormHorizon();
                break;
            case PINS_TYPE.MOVE_VERT:
                SetFormVertical();
                break;
            case PINS_TYPE.BROKEN_SHIELD_01:
                SetFormShield_01();
                // The pulse starts after 1 s, once the appear tweens (0.6 s plus ripple delay) end.
                Invoke("StartPinScale", 1.0f);
                break;
            case PINS_TYPE.BROKEN_SHIELD_02:
                SetFormShield_02();
                Invoke("StartPinScale", 1.0f);
                break;
            case PINS_TYPE.BROKEN_SHIELD_03:
                SetFormShield_03();
                Invoke("StartPinScale", 1.0f);
                break;
            case PINS_TYPE.BROKEN_SHIELD_04:
                SetFormShield_04();
                Invoke("StartPinScale", 1.0f);
                break;
        }
    }

    private void StartPinScale()
    {
        PV_IsShield = true;
    }

    public void TerminateStage()
    {
        // Each terminate path shrinks its pins and hides its root when the tweens finish.
        switch (PV_PinsType)
        {
            case PINS_TYPE.MOVE_HORIZ:
                TerminateHorizon();
                break;
            case PINS_TYPE.MOVE_VERT:
                TerminateVertical();
                break;
            case PINS_TYPE.BROKEN_SHIELD_01:
            case PINS_TYPE.BROKEN_SHIELD_02:
            case PINS_TYPE.BROKEN_SHIELD_03:
            case PINS_TYPE.BROKEN_SHIELD_04:
                TerminateShield();
                // Cancelling the pending StartPinScale stops an early terminate from having the
                // pulse switched back on after PV_IsShield is cleared.
                CancelInvoke("StartPinScale");
                PV_IsShield = false;
                break;
        }
        // NONE makes the Update switch match no case.
        PV_PinsType = PINS_TYPE.NONE;
    }

    public void HitPinsFromBitBall(GameObject hit)
    {
        // The whole shield list is searched for the hit object, and only a matching pin changes
        // state.
        for (int ii=0; ii<PV_ArrShield.Count; ii++)
        {
            if (PV_ArrShield[ii].Target == hit)
            {
                // Hit Point
                stStagePin com = PV_ArrShield[ii];
                // Each hit takes one of the pin's 3 points, so it breaks on the third hit.
                com.HitPoint -= 1;
                // Only the hit that takes the last point breaks the pin; a pin still fading out is
                // not broken again.
                if (com.HitPoint == 0)
                {
                    com.Enabled = false;
                    // Limits the break sound to at most once per 0.05 s, so many pins breaking
                    // together play it once.
                    if (PV_SoundInterval > 0.05f)
                    {
                        SoundPlayer.PlaySE(SOUND_TYPE.DestroyShield);
                        PV_SoundInterval = 0.0f;
                    }
                    SpriteRenderer srr = com.Target.GetComponent<SpriteRenderer>();
                    // The break fades the pin out and grows it to scale 3 over 0.3 s. On
                    // completion, alpha is set back to 1 so the next appear tween starts from a
                    // known colour, and the pin is hidden.
                    Sequence seq1 = DOTween.Sequence();
                    seq1.Append(srr.DOFade(0f, 0.30f).SetEase(Ease.InExpo));
                    seq1.Join(com.Target.transform.DOScale(3.0f, 0.30f).SetEase(Ease.InSine));
                    seq1.Play().OnComplete(() => {
                        Color c = srr.color;
                        c.a = 1f;
                        srr.color = c;
                        com.Target.SetActive(false);
                    });

                    // The next pooled effect is moved to the pin and played; with 10 in the pool,
                    // the 11th break reuses the first.
                    PV_ArrEffect[PV_EffectIndex].gameObject.SetActive(true);
                    PV_ArrEffect[PV_EffectIndex].gameObject.transform.localPosition = PV_ArrShield[ii].Target.transform.localPosition;
                    PV_ArrEffect[PV_EffectIndex].Play();
                    PV_EffectIndex++;
                    if (PV_EffectIndex >= DEF_EFFECT_COUNT)
                    {
                        PV_EffectIndex = 0;
                    }
                }
                // Written back even when the pin did not break, so the lowered HitPoint is kept.
                PV_ArrShield[ii] = com;
            }
        }
        return;
    }

    private void SetFormHorizon()
    {
        // Each pin starts 6.25, half the wrap span, back against its direction of travel and grows
        // to 0.5 over 0.5 s.
        float dpx = 0f;
        for (int ii=0; ii<PV_ArrHorz.Count; ii++)
        {
            stStagePin com = PV_ArrHorz[ii];
            dpx = 6.25f;
            if(com.Dir == PIN_DIR.RIGHT)
            {
                dpx *= -1;
            }
            com.Target.gameObject.SetActive(true);
            com.Target.transform.localPosition = new Vector3(com.PosX + dpx, com.PosY, 0f);
            com.Target.transform.localScale = Vector3.zero;
            com.Target.transform.DOScale(0.5f, 0.5f);
        }
        GI_HorizTop.SetActive(true);
        PV_IsMoving = true;
    }

    private void TerminateHorizon()
    {
        PV_IsMoving = false;
        for (int ii=0; ii<PV_ArrHorz.Count; ii++)
        {
            stStagePin com = PV_ArrHorz[ii];
            com.Target.transform.DOScale(0f, 0.5f).OnComplete(() => 
            {
                com.Target.gameObject.SetActive(false);
                GI_HorizTop.SetActive(false);
            });
        }
        return;
    }

    private void SetFormVertical()
    {
        for(int ii=0; ii< PV_ArrVert.Count; ii++)
        {
            stStagePin com = PV_ArrVert[ii];
            com.Target.gameObject.SetActive(true);
            // Each column starts 6 below home and grows in while it rises.
            com.Target.transform.localPosition = new Vector3(com.PosX, com.PosY - 6f, 0f);
            com.Target.transform.localScale = Vector3.zero;
            com.Target.transform.DOScale(0.5f, 0.5f);
        }
        GI_VertTop.SetActive(true);
        PV_IsMoving = true;
    }

    private void TerminateVertical()
    {
        PV_IsMoving = false;
        for (int ii = 0; ii < PV_ArrVert.Count; ii++)
        {
            stStagePin com = PV_ArrVert[ii];
            com.Target.transform.DOScale(0f, 0.5f).OnComplete(() => {
                com.Target.gameObject.SetActive(false);
                GI_VertTop.SetActive(false);
            });
        }
        return;
    }

    private void SetFormShield_01()
    {
        GI_ShieldTop.SetActive(true);
        // All shield pins are hidden first so that none left over from another layout show; only
        // the pins this layout places are shown again.
        for (int ii=0; ii<PV_ArrShield.Count; ii++)
        {
            PV_ArrShield[ii].Target.SetActive(false);
        }
        float delay = 0.01f;
        int delcnt = 0;
        int ycnt = 8;
        int n = 0;
        for (int zz=0;zz<12; zz++)
        {
            // ycnt drops by one per column, so from column 0 to 6 the height goes from 8 down to
            // 2. Once ycnt is 1 or less, max becomes 4 minus ycnt, giving 3, 4, 5, 6 and 7 for the
            // last five columns. The layout uses 112 pins.
            int max = ycnt;
            if (max <= 1)
            {
                max -= 2;
                max *= -1;
                max += 2;
            }
            float ys = 0f;
            int yadd = 0;
            // Even columns are raised by half a cell: yadd adds 0.52 and ys takes 0.26 off, which
            // staggers neighbouring columns.
            if (zz % 2 == 0)
            {
                ys = -0.26f;
                yadd = 1;
            }
            for (int yy=0; yy<max; yy++)
            {
                // Right
                stStagePin com = PV_ArrShield[n];
                com.Target.SetActive(true);
                // max / 2 is integer division. With max 8, yy - 4 runs from -4 to 3, which the
                // +2.0 lifts to -2 to 5 cells.
                com.Target.transform.localPosition = new Vector3(zz * (0.52f), (yy - (max / 2) + yadd + 2.0f) * (0.52f) + ys, 0f);
                SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                com.Enabled = true;
                com.HitPoint = 3;
                PV_ArrShield[n] = com;
                n++;
                // Column 0 is placed once, on the centre line; every other column is mirrored to
                // negative x with a second pin.
                if (zz > 0)
                {
                    // Left
                    com = PV_ArrShield[n];
                    com.Target.SetActive(true);
                    com.Target.transform.localPosition = new Vector3(zz * (-0.52f), (yy - (max / 2) + yadd + 2.0f) * (0.52f) + ys, 0f);
                    SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                    com.Enabled = true;
                    com.HitPoint = 3;
                    PV_ArrShield[n] = com;
                    n++;
                }
            }
            ycnt--;
        }
    }

    private void SetPinsAppearAnime(GameObject target, ref float delay, ref int count)
    {
        // Each pin starts invisible at scale 0 so the tween grows it in.
        SpriteRenderer srr = target.GetComponent<SpriteRenderer>();
        Color c = srr.color;
        c.a = 0f;
        srr.color = c;
        target.transform.localScale = Vector3.zero;
        
        Sequence seq1 = DOTween.Sequence();
        seq1.Append(srr.DOFade(1.0f, 0.5f).SetEase(Ease.InExpo));
        seq1.Join(target.transform.DOScale(1.0f, 0.5f).SetEase(Ease.InSine));
        // The pin grows to full size, then settles at 0.75.
        seq1.Append(target.transform.DOScale(0.75f, 0.1f).SetEase(Ease.InSine));
        seq1.Play().SetDelay(delay);

        // The delay rises by 0.01 every five pins: pins 1 to 5 wait 0.01 s, pins 6 to 10 wait 0.02
        // s, and so on, so the layout ripples in in placement order.
        count ++;
        if (count > 4)
        {
            count = 0;
            delay += 0.01f;
        }
    }

    private void SetPinsHideAnime(GameObject target)
    {
        // Pins that are already hidden, such as broken ones, get no tween.
        if(target.activeSelf == false)
        {
            return;
        }
        SpriteRenderer srr = target.GetComponent<SpriteRenderer>();
        // Alpha is reset to 1 for reuse, and each finished tween also hides the shield root.
        target.transform.DOScale(0f, 0.3f).SetEase(Ease.InSine).OnComplete(()=> {
            Color c = srr.color;
            c.a = 1f;
            srr.color = c;
            target.SetActive(false);
            GI_ShieldTop.SetActive(false);
        });
    }

    private void SetFormShield_02()
    {
        GI_ShieldTop.SetActive(true);
        for (int ii = 0; ii < PV_ArrShield.Count; ii++)
        {
            PV_ArrShield[ii].Target.SetActive(false);
        }
        float delay = 0.01f;
        int delcnt = 0;

        int n = 0;
        // A 9 by 7 block of 63 pins, centred on x and starting one cell below the origin. Then
        // come two mirrored 8 by 5 wings starting five cells out and four up, adding 80 more for
        // 143 in all.
        for (int zz = 0; zz < 9; zz++)
        {
            for (int yy = 0; yy < 7; yy++)
            {
                stStagePin com = PV_ArrShield[n];
                com.Target.SetActive(true);
                com.Target.transform.localPosition = new Vector3((zz-4) * (0.52f), (yy-1) * (0.52f), 0f);
                SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                com.Enabled = true;
                com.HitPoint = 3;
                PV_ArrShield[n] = com;
                n++;
            }
        }

        for (int zz = 0; zz < 8; zz++)
        {
            for (int yy = 0; yy < 5; yy++)
            {
                // Up Right
                stStagePin com = PV_ArrShield[n];
                com.Target.SetActive(true);
                com.Target.transform.localPosition = new Vector3((zz+5) * (0.52f), (yy+4) * (0.52f), 0f);
                SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                com.Enabled = true;
                com.HitPoint = 3;
                PV_ArrShield[n] = com;
                n++;
                // Up Left
                com = PV_ArrShield[n];
                com.Target.SetActive(true);
                com.Target.transform.localPosition = new Vector3((zz + 5) * (-0.52f), (yy + 4) * (0.52f), 0f);
                SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                com.Enabled = true;
                com.HitPoint = 3;
                PV_ArrShield[n] = com;
                n++;
            }
        }
    }

    private void SetFormShield_03()
    {
        GI_ShieldTop.SetActive(true);
        for (int ii = 0; ii < PV_ArrShield.Count; ii++)
        {
            PV_ArrShield[ii].Target.SetActive(false);
        }
        // Columns are 6 pins tall, each starting 0.3 higher than the last from -0.7. Column 0 is
        // placed once at the centre and the others are mirrored, 126 pins in all. After column 4,
        // gap becomes 2, so from column 5 on, x skips two cells and leaves an opening on each
        // side.
        float yy = -0.7f;
        float delay = 0.01f;
        int delcnt = 0;
        int n = 0;
        int gap = 0;
        for (int xx = 0; xx<11;xx ++)
        {
            for (int zz = 0; zz < 6; zz ++)
            {
                stStagePin com = PV_ArrShield[n];
                com.Target.SetActive(true);
                com.Target.transform.localPosition = new Vector3((xx + gap) * (0.52f), yy + zz * (0.52f), 0f);
                SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                com.Enabled = true;
                com.HitPoint = 3;
                PV_ArrShield[n] = com;
                n++;

                if (xx > 0)
                {
                    com = PV_ArrShield[n];
                    com.Target.SetActive(true);
                    com.Target.transform.localPosition = new Vector3((xx + gap) * (-0.52f), yy + zz * (0.52f), 0f);
                    SetPinsAppearAnime(com.Target, ref delay, ref delcnt);
                    com.Enabled = true;
                    com.HitPoint = 3;
                    PV_ArrShield[n] = com;
                    n++;
                }
            }
            if (xx == 4)
            {
                gap = 2;
            }
            yy += 0.3f;
        }
    }

    private void SetFormShield_04()
    {

    }

    private void TerminateShield()
    {
        // Every shield pin is passed on, and SetPinsHideAnime skips the hidden ones.
        for (int ii = 0; ii < PV_ArrShield.Count; ii++)
        {
            stStagePin com = PV_ArrShield[ii];
            SetPinsHideAnime(com.Target);
        }
    }

}

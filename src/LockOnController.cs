/*
 * Draws a lock-on indicator from the robot to one target. A LineRenderer on this object joins the
 * two world positions, and a crosshair Image, created under a UI root, follows the target's screen
 * point. InitLockonLine must run first: it finds the line, creates the crosshair and hides both.
 * SetTargetAndStartLock then shows them and sizes and starts the crosshair's blink, and UnLockLine
 * hides them again. While a target is locked, Update re-places the line and crosshair every frame.
 */
using UnityEngine;                  // Necessary for MonoBehaviour.
using UnityEngine.UI;

public class LockOnController : MonoBehaviour
{
    public GameObject GI_CrossHairPrefab;
    [HideInInspector] public GameManager GL_GameMan;
    [HideInInspector] public bool GL_Enable;
    [HideInInspector] public GameObject GL_BitRobo;
    [HideInInspector] public GameObject GL_Target;
    [HideInInspector] public RectTransform  GL_ScopeTop;
    [HideInInspector] public Image GL_CrossHair;
    /// <summary>
    /// Found on this same GameObject by InitLockonLine; while it is null, Update does nothing.
    /// </summary>
    private LineRenderer PV_Line;

    void Start()
    {

    }

    void Update()
    {
        if (GL_Enable == false || PV_Line == null || GL_Target == null || GL_BitRobo == null)
        {
            return;
        }
        SetPosition();
    }

    private void SetPosition()
    {
        PV_Line.SetPosition(0, GL_BitRobo.transform.position);
        PV_Line.SetPosition(1, GL_Target.transform.position);
        // The target's world position is projected through the main camera, and the resulting
        // screen point is assigned directly as the crosshair's position.
        GL_CrossHair.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, GL_Target.transform.position);
    }

    public void InitLockonLine(GameObject bitrobo, RectTransform top, GameManager gman)
    {
        GL_GameMan = gman;
        GL_BitRobo = bitrobo;
        GL_Target = null;
        GL_Enable = false;
        GL_ScopeTop = top;

        PV_Line = gameObject.GetComponent<LineRenderer>();

        GameObject gg = Instantiate(GI_CrossHairPrefab);
        GL_CrossHair = gg.GetComponent<Image>();
        GL_CrossHair.transform.SetParent(GL_ScopeTop.transform, false);
        gameObject.SetActive(false);
        GL_CrossHair.gameObject.SetActive(false);
    }

    public void SetTargetAndStartLock(BitBallController target)
    {
        GL_Enable = true;
        GL_Target = target.gameObject;
        gameObject.SetActive(true);
        GL_CrossHair.gameObject.SetActive(true);
        // The line and crosshair are placed at once so the first shown frame does not use old
        // positions.
        SetPosition();

        float size;
        switch(target.GL_BitType)
        {
            case BIT_TYPE.BIT_1: size = 1.1f; break;
            case BIT_TYPE.BIT_2: size = 1.3f; break;
            case BIT_TYPE.BIT_3: size = 1.5f; break;
            case BIT_TYPE.BIT_4: size = 1.8f; break;
            case BIT_TYPE.BIT_5: case BIT_TYPE.BIT_6: case BIT_TYPE.BIT_8: size = 2.7f; break; 
            default: size = 1.0f; break;
        }
        // Example: BIT_3 gives 1.5, and with StageScale 0.8 that becomes 1.2. The crosshair then
        // starts at 1.8, and the blinker is handed 1.8 and 1.2 as its from and to scales.
        size *= GL_GameMan.GL_ChapterParam.StageScale;
        float big = size * 1.5f;
        GL_CrossHair.transform.localScale = new Vector3(big, big, big);
        ImageBlinker imgb = GL_CrossHair.GetComponent<ImageBlinker>();
        imgb.GI_ScaleFrom = big;
        imgb.GI_ScaleTo = size;
        imgb.StartBlink();
    }

    public void UnLockLine()
    {
        GL_Enable = false;
        GL_Target = null;
        gameObject.SetActive(false);
        GL_CrossHair.gameObject.SetActive(false);
        ImageBlinker imgb = GL_CrossHair.GetComponent<ImageBlinker>();
        imgb.StopBlink();
    }
}

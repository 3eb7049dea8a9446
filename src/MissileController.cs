/*
 * Flies a homing missile from the robot toward one target. SetTargetAndFire places this root
 * object at the robot, resets the child mover and shows it. Each frame, Update turns the root so
 * its local up points at the target and pushes the mover further along that axis, so the mover's
 * local y is the distance travelled. A hit is reported either by the mover's MissileCollider or
 * when the mover gets farther from the robot than the ball's GL_Distance.
 */
using UnityEngine;                  // Necessary for MonoBehaviour.


public class MissileController : MonoBehaviour
{
    public GameObject GI_Mover;
    [HideInInspector] public bool GL_Enable;
    [HideInInspector] public GameObject GL_BitRobo;        // ビットロボ
    [HideInInspector] public GameObject GL_Target;
    [HideInInspector] public BitBallController GL_BallCon;
    [HideInInspector] public GameManager GL_GameMan;
    /// <summary>
    /// Only y is ever set, to this frame's step; x and z stay at the zero given in
    /// SetTargetAndFire.
    /// </summary>
    private Vector3 PV_Forward;
    private Vector2 PV_Direction;
    [HideInInspector] public float GL_Speed = 10.0f;

    void Start()
    {

    }

    void Update()
    {
        if(GL_Enable == false || GL_Target == null || GL_BitRobo == null)
        {
            return;
        }
        // The direction is taken from the root, which stays where it was placed at launch, not
        // from the mover.
        PV_Direction = (GL_Target.transform.position - gameObject.transform.position).normalized;
        gameObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, PV_Direction);
        // Example: speed 10 at 60 frames per second adds about 0.167 a frame, so after half a
        // second the mover is 5 units out.
        PV_Forward.y = GL_Speed * Time.deltaTime;
        GI_Mover.transform.localPosition += PV_Forward;
        float len = Vector2.Distance(GL_BitRobo.transform.position, GI_Mover.transform.position);
        if (len > GL_BallCon.GL_Distance)
        {
            HitTarget();
        }
    }

    public void InitLockonMissile(GameManager gman, GameObject bitrobo)
    {
        GL_GameMan = gman;
        GL_BitRobo = bitrobo;
        GL_Target = null;
        GL_Enable = false;
        GI_Mover.GetComponent<MissileCollider>().InitMissileCollider(this);
        gameObject.SetActive(false);
    }

    public void SetTargetAndFire(GameObject target, float speed)
    {
        GL_Enable = true;
        GL_Target = target;
        GL_Speed = speed;
        // The ball controller is kept for the range check in Update.
        GL_BallCon = GL_Target.GetComponent<BitBallController>();
        GI_Mover.GetComponent<MissileCollider>().SetTarget(target);

        PV_Forward = Vector3.zero;
        GI_Mover.transform.localPosition = Vector3.zero;
        gameObject.transform.position = GL_BitRobo.transform.position;
        gameObject.SetActive(true);
    }

    public void UnLockMissile()
    {
        GL_Enable = false;
        GL_Target = null;
        GL_BallCon = null;
        GI_Mover.GetComponent<MissileCollider>().RemoveTarget();
        gameObject.SetActive(false);
    }

    public void HitTarget()
    {
        GL_GameMan.HitBitBall(GL_Target);
    }
}

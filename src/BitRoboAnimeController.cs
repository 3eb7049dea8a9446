using UnityEngine;

/// <summary>
/// Drives the robot's Animator (lock pose and action triggers). On the game's robot it also
/// reports a ball touching the robot's collider to GameManager.DestroyBitRobo.
/// </summary>
public class BitRoboAnimeController : MonoBehaviour
{
	private const string DEF_LOCKON_PARAM = "LockOn";	// Animator bool of the lock pose

	private GameManager PV_GameMan;		// null for the intro mascot
	private Animator PV_Animator;
	private int PV_LockCount;			// locks currently on

	// gman = null: no damage reports (intro)
	public void InitBitRobo(GameManager gman)
	{
		PV_GameMan = gman;
		PV_Animator = GetComponent<Animator>();
		PV_LockCount = 0;
		PV_Animator.SetBool(DEF_LOCKON_PARAM, false);
	}

	// the lock pose stays while any lock is on
	public void SetLockon()
	{
		PV_LockCount++;
		PV_Animator.SetBool(DEF_LOCKON_PARAM, true);
	}

	public void SetUnLock()
	{
		PV_LockCount--;
		if(PV_LockCount <= 0)
		{
			PV_LockCount = 0;
			PV_Animator.SetBool(DEF_LOCKON_PARAM, false);
		}
	}

	public void SetTrigger(BitRoboAnimTrigger trigger)
	{
		PV_Animator.SetTrigger(trigger.ToString());
	}

	// a ball reaching the robot destroys it
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(PV_GameMan != null && collision.gameObject.GetComponent<BitBallController>() != null)
		{
			PV_GameMan.DestroyBitRobo();
		}
	}
}

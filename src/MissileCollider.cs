/*
 * Sits on the missile's moving part and reports a trigger contact to its MissileController only
 * when the contact is the current target. Any other collider is ignored, and after RemoveTarget
 * nothing matches.
 */
using UnityEngine;                  // Necessary for MonoBehaviour.


public class MissileCollider : MonoBehaviour
{
    [HideInInspector] public GameObject GL_Target;
    [HideInInspector] public MissileController GL_MisCon;

    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.gameObject == GL_Target)
        {
            GL_MisCon.HitTarget();
        }
    }

    public void InitMissileCollider(MissileController miscon)
    {
        GL_MisCon = miscon;
    }

    public void SetTarget(GameObject target)
    {
        GL_Target = target;
    }

    public void RemoveTarget()
    {
        GL_Target = null;
    }
}

/*
 * Any 2D trigger that enters the floor is handed to GameManager.DestroyBitBall, together with its
 * BitBallController and the flag set to true.
 */
using UnityEngine;                  // Necessary for MonoBehaviour.
using DG.Tweening;

public class StageFloorController : MonoBehaviour
{
    public GameManager GI_GameMan;

    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        BitBallController con = collision.gameObject.GetComponent<BitBallController>();
        GI_GameMan.DestroyBitBall(collision.gameObject, con, true);
    }
}

/*
 * On pause, detaches the enemy electron and shows its emitter; when yeeted, launches it along its
 * up direction and destroys it five seconds later.
 */
using UnityEngine;

public class EnemyElectron : MonoBehaviour
{
    public Animator anim;
    public float yeetForce;
    public GameObject emitHolder;

    public void PauseElectron()
    {
        transform.parent = null;
        emitHolder.SetActive(true);
    }

    public void YeetElectron()
    {
        this.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * yeetForce, ForceMode2D.Impulse);
        Destroy(this.gameObject, 5);
        anim.SetBool("Yeeting", false);
    }
}

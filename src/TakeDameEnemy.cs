/*
 * Health and hit handling shared by the enemy types: damage lowers HP, shrinks the health bar, and
 * plays either a hit or a knockout reaction with its sound.
 */
using UnityEngine;
using System.Collections;

public class TakeDameEnemy : MonoBehaviour
{
    public float HP;
    public GameObject health;

    public bool isDead = false;
    float beginHP;
    [HideInInspector]
    public bool nocao = false;
    [HideInInspector]
    public GameObject player;

    /// <summary>
    /// Blocks further damage until HitFalse clears it, 0.2 s after a normal hit and 1.5 s after a
    /// knockout.
    /// </summary>
    bool hit = false;

    void Start()
    {
        beginHP = HP;
        player = GameObject.FindGameObjectWithTag("Player");

    }

    void Update()
    {
        // kiểm tra player die
        if (Ninja.Instance.isDead)
        {
            // Marks this enemy dead once the ninja dies, which stops the enemy AI loops that check
            // isDead.
            isDead = true;
        }
    }
    public void takeDame(float dame, bool nocOut)
    {
        if (isDead || hit)
        {
            return;
        }
        hit = true;
        HP -= dame;
        // Bar scale is the HP fraction, e.g. 30 of 100 gives 0.3; overkill clamps to 0.
        float c = Mathf.Clamp(HP / beginHP, 0, 1);
        health.transform.localScale = new Vector3(c, 1, 1);

        // A lethal hit always takes the knockout branch.
        if (!nocOut && HP > 0)
        {
            GetComponent<Animator>().Play("Hit");
            StartCoroutine(HitFalse(0.2f));
            SoundControll.Instance.PlayEnemy(2);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.up * 8;
            GetComponent<Animator>().Play("KnockOut");
            nocao = true;
            StartCoroutine(HitFalse(1.5f));
            SoundControll.Instance.PlayEnemy(3);
        }
        if(HP <= 0)
        {
            isDead = true;
        }
    }

    IEnumerator HitFalse(float time)
    {
        yield return new WaitForSeconds(time);
        hit = false;
    }

   

}

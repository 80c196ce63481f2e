/*
 * Ranged enemy AI: every 2 to 3.5 s it faces the player and picks, with even odds, between jumping
 * toward them (only if more than 2 units away) and a throw animation whose event launches the
 * amkhi projectile. It is removed by being destroyed on its next collision after TakeDameEnemy
 * marks it dead.
 */
using UnityEngine;
using System.Collections;

public class enemy3 : MonoBehaviour {

    Animator anim;
    float timeCount;
    float timeAttack;
    Transform player;
    public GameObject amkhi;
    TakeDameEnemy takeDame;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        timeAttack = Random.Range(2f, 3.5f);
        takeDame = GetComponent<TakeDameEnemy>();
        player = takeDame.player.transform;
    }
	
	// Update is called once per frame
	void Update () {

        if (takeDame.isDead)
        {
            return;
        }
		if(timeCount > timeAttack)
        {
            // Facing is the reverse of enemy1: zero rotation when the player is on the left.
            if(player.position.x < transform.position.x)
            {
                transform.eulerAngles = Vector3.zero;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            transform.GetChild(0).localEulerAngles = Vector3.zero;
            // Range(0,10) yields 0 to 9, so values 0 to 4 pick the jump branch half the time; when
            // the player is close, that cycle does nothing.
            if (Random.Range(0,10)  < 5)
            {
                if (Mathf.Abs(player.position.x - transform.position.x) > 2)
                {
                    Jumpt();
                }
            }
            else
            {
                PhiTieu();
            }
            timeCount = 0;
            timeAttack = Random.Range(2f, 3.5f);
        }
        else
        {
            timeCount += Time.deltaTime;
        }
	}

    void PhiTieu()
    {
        anim.Play("Attack");
    }

    void Jumpt()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(player.position.x - transform.position.x , 3);
        anim.SetInteger("action", 1);
    }

    void OnCollisionEnter2D(Collision2D coli)
    {
        if (takeDame.isDead)
        {
            // There is no death animation here; Destroy is deferred to frame end, so Dettach still
            // finds the object.
            Destroy(gameObject);
            instanceEnemy.Instance.Dettach(gameObject);
        }
        else
        {
            anim.SetInteger("action", 2);
            anim.Play("IDLE");
        }

    }

    // Animation event
    void PhongAmKhi()
    {
        GameObject ak = Instantiate(amkhi, transform.position, Quaternion.identity) as GameObject;
        float r = player.position.x - transform.position.x;
        // Moves at 5 units per second toward the player's side; an exactly equal x sends it left.
        ak.GetComponent<Rigidbody2D>().velocity = new Vector2(r > 0 ? 1 : -1, 0) * 5;
        // Run by instanceEnemy, so the projectile is still cleared when this enemy is destroyed first.
        instanceEnemy.Instance.StartCoroutine(clear(ak));
    }

    IEnumerator clear(GameObject g)
    {
        yield return new WaitForSeconds(3);
        Destroy(g);
    }
}

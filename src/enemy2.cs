using UnityEngine;
using System.Collections;

public class enemy2 : MonoBehaviour {

    Animator anim;
    Transform player;
    Transform myTranform;
    float timeCount;
    float timeAttack;
    TakeDameEnemy takeDame;
	// Use this for initialization
	void Start () {
        myTranform = transform;
        anim = GetComponent<Animator>();
        takeDame = GetComponent<TakeDameEnemy>();
        timeAttack = Random.Range(2f, 4.5f);
        player = takeDame.player.transform;
        instanceEnemy.Instance.Attach(gameObject);
    }
	
	// Update is called once per frame
	void Update () {

        // A knocked-out enemy skips its AI until it touches something and OnCollisionEnter2D
        // clears nocao.
        if (takeDame.isDead || takeDame.nocao)
        {
            return;
        }
        if (timeCount > timeAttack)
        {
            float r = player.position.x - myTranform.position.x;
            if(r > 0)
            {
                myTranform.eulerAngles = Vector3.zero;
            }
            else
            {
                myTranform.eulerAngles = new Vector3(0, 180, 0);
            }
            transform.GetChild(0).localEulerAngles = Vector3.zero;
            // A walk still under way from the last cycle ends here, so walks never overlap.
            StopAllCoroutines();
            // Beyond 1 unit it walks closer; otherwise it attacks in place.
            if (Mathf.Abs(player.position.x - myTranform.position.x) > 1)
            {
                StartCoroutine(MoveToPlayer());
            }
            else
            {
                anim.Play("Attack");
            }
            timeCount = 0;
            timeAttack = Random.Range(2f, 4.5f);
        }
        else
        {
            timeCount += Time.deltaTime;
        }

       
	}

    /// <summary>
    /// Walks at 2 units per second until it is within a random 0.5 to 3.5 units of the player, or
    /// until it dies or is knocked out.
    /// </summary>
    IEnumerator MoveToPlayer()
    {
        float dis = Random.Range(0.5f, 3.5f);
        anim.SetInteger("action", 1);
        while (!takeDame.isDead && !takeDame.nocao && Mathf.Abs(player.position.x - myTranform.position.x) > dis)
        {
            // Translate uses local space, so after the 180-degree turn, right points toward a
            // player on the left.
            myTranform.Translate(Vector3.right * 2 * Time.deltaTime);
            yield return null;
        }
        anim.SetInteger("action", 2);
    }

    void OnCollisionEnter2D(Collision2D coli)
    {
        if (takeDame.isDead)
        {
            anim.Play("Dead");
        }
        else
        {
            anim.Play("IDLE");
        }
        // Landing ends the knockout that TakeDameEnemy started with nocao.
        takeDame.nocao = false;
    }

    // Animation event
    void AttackNockOut(float dame)
    {
        // hit 
        if (Vector3.Distance(transform.position, player.position) < 1.2f)
        {
            player.gameObject.GetComponent<Ninja>().takeNockOut(dame);
            SoundControll.Instance.PlayEnemy(4);
        }
    }

    // Animation event
    void DestroyObj()
    {
        Destroy(gameObject);
        instanceEnemy.Instance.Dettach(gameObject);
    }
}

/*
 * Melee enemy AI: after a random 2 to 4.5 s wait it turns toward the player, then starts an attack
 * when within 1 unit or jumps at the player otherwise. Animation events deal damage to the ninja
 * and remove the enemy, while TakeDameEnemy supplies the player reference and the dead state.
 */
using UnityEngine;

public class enemy1 : MonoBehaviour {

    Animator anim;
    Rigidbody2D rig;
    Transform player;
    float timeCount;
    float timeAttack;
    Transform myTransform;
    TakeDameEnemy takeDame;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        myTransform = transform;
        timeAttack = Random.Range(2f, 4.5f);
        takeDame = GetComponent<TakeDameEnemy>();
        //tìm tháy object ninja
        player = takeDame.player.transform;
        // Attach ignores duplicates, so this does nothing for enemies SpawnEnemy already
        // registered and registers ones placed in the scene directly.
        instanceEnemy.Instance.Attach(gameObject);

    }
	
	// Update is called once per frame
	void Update () {

        if (takeDame.isDead)
        {
            return;
        }
        if (timeCount > timeAttack)
        {
            if(player.position.x > myTransform.position.x)
            {
                // With the player to the right the enemy gets a 180-degree Y rotation; otherwise
                // its rotation resets.
                myTransform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                myTransform.eulerAngles = Vector3.zero;
            }
            transform.GetChild(0).localEulerAngles = Vector3.zero;
            if (Mathf.Abs(myTransform.position.x - player.position.x) < 1)
            {
                
                anim.SetInteger("action", 2);
            }
            else
            {
                anim.Play("Santo");
                // Horizontal speed equals the gap, e.g. a player 3 units to the right gives
                // velocity (3, 4).
                Vector2 f = new Vector2((player.position.x - myTransform.position.x), 4);
                rig.velocity = f;
            }
            timeCount = 0;
            timeAttack = Random.Range(2f, 4.5f);
        }
        else
        {
            timeCount += Time.deltaTime;
        }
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
    }

    // Animation event
    void stopAttack()
    {
        anim.SetInteger("action", 0);
    }

    void AttackNinja(float dame)
    {
        // hit 

        if (Vector3.Distance(myTransform.position, player.position) < 2)
        {
            // An ordinary hit needs the ninja within 2 units, while AttackNockOut requires 1.2.
            player.gameObject.GetComponent<Ninja>().takeHit(dame);
            SoundControll.Instance.PlayEnemy(0);


        }
    }
    void AttackNockOut(float dame)
    {
        // hit 

        if (Vector3.Distance(myTransform.position, player.position) < 1.2f)
        {
            player.gameObject.GetComponent<Ninja>().takeNockOut(dame);
            SoundControll.Instance.PlayEnemy(1);

        }
    }

    // Animation event
    void DestroyObj()
    {
        // Destroy takes effect at frame end, so Dettach still receives the object and may start
        // the next wave.
        Destroy(gameObject);
        instanceEnemy.Instance.Dettach(gameObject);
    }
}

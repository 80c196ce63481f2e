/*
 * Drives a 2D player character. Keyboard polling in Update and the public MoveLeft, MoveRight,
 * Jumpt, Fight and PressUp methods both set the Animator's integer parameters "change" and
 * "ground" and move or launch the Rigidbody2D. The flags hit and isDead block all movement and
 * attacks, and jumpt is cleared only when a collision counts as landing. Damage from triggers,
 * takeHit and takeNockOut flows through TinhDame, which drains myHP and then a life, updating the
 * bar and life icons. Lives and HP are read from PlayerPrefs in Start and written back by
 * SaveStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ninja : MonoBehaviour {

	Animator anim;
	Rigidbody2D myRig;
	Transform myTranform;
	float timeAttack;
	bool jumpt;
	public bool isDead;
	bool hit;
	int health;

	public LayerMask layer;

	public float myHP;
	private float maxHP;
	public Image imgHP;
	public Image[] imgHealth;

	bool airAttack;

	// singleton
	private static Ninja instance = null;
	/// <summary>
	/// Returns the registered instance, or creates a new GameObject with a Ninja added if none
	/// exists yet, so callers never get null.
	/// </summary>
	public static Ninja Instance
	{
		get {

			if (instance == null) {

				GameObject go = new GameObject ("Single Ninja");
				instance = go.AddComponent<Ninja> ();
			}

			return instance;
		}
	}
	private void Awake()
	{
		// Only the first Ninja to wake claims the slot; later ones still run but Instance does not
		// return them.
		if (instance == null) {
			instance = this;
		}
	}
	void Start () {

		init ();
	}
	private void init(){

		anim = GetComponent<Animator> ();
		myRig = GetComponent<Rigidbody2D> ();
		myTranform = transform;

		// health is the number of lives and indexes imgHealth, so it must not exceed
		// imgHealth.Length; a missing key yields 0 and no icons are shown.
		health = PlayerPrefs.GetInt ("health");
		maxHP = 500;
		myHP = PlayerPrefs.GetFloat ("hp");

		// For example, myHP 250 against maxHP 500 gives a half-full bar.
		imgHP.fillAmount = myHP / maxHP;

		for (int i = 0; i < health; i++) {
			imgHealth [i].gameObject.SetActive (true);
		}
	}
	void Update () {

		if (hit || isDead) {
			return;
		}

		if (Input.GetKey (KeyCode.D)) {
			
			myTranform.eulerAngles = Vector3.zero;

			if (!jumpt) {
				anim.SetInteger ("change", 1);
			}
			myTranform.Translate (Vector3.right * 3 * Time.deltaTime);
		}

		if (Input.GetKey (KeyCode.A)) {

			// Translate works in local space, so after this 180 degree Y turn the same
			// Vector3.right step moves the character left.
			myTranform.eulerAngles = new Vector3 (0, 180, 0);

			if (!jumpt) {
				anim.SetInteger ("change", 1);
			}
			myTranform.Translate (Vector3.right * 3 * Time.deltaTime);
		}
			
		if (Input.GetKeyDown (KeyCode.J) && !jumpt) {

			// A second J within 0.5 s of the last "4" attack plays "3" without resetting
			// timeAttack: attack at 10.0, press at 10.3 gives 3, press at 10.7 gives 4 again.
			if (Time.time - timeAttack < 0.5f) {
				anim.SetInteger ("change", 3);
			} else {
				anim.SetInteger ("change", 4);
				timeAttack = Time.time;
			} 
		}

		if (Input.GetKeyDown (KeyCode.K) && !jumpt) {
			myRig.velocity = Vector2.up * 7;
			anim.SetInteger ("change", 5);
			jumpt = true;
		}

		// While airborne, "ground" is 2 rising, 3 falling, or 4 once Fight has set airAttack.
		if (myRig.velocity.y > 0 && jumpt) {
			if (airAttack) {
				anim.SetInteger ("ground", 4);
			} else {
				anim.SetInteger ("ground", 2);
			}
		} else if (myRig.velocity.y < 0 && jumpt) {
			if (airAttack) {
				anim.SetInteger ("ground", 4);
			} else {
				anim.SetInteger ("ground", 3);
			}
		}

		if (Input.GetKeyUp (KeyCode.D) || Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.J)) {
			anim.SetInteger ("change", 2);
		}
	}
	public void MoveLeft(){

		if (hit || isDead) {
			return;
		}
		myTranform.eulerAngles = new Vector3 (0, 180, 0);

		if (!jumpt) {
			anim.SetInteger ("change", 1);
			anim.Play ("Move");
		}
		myTranform.Translate (Vector3.right * 3 * Time.deltaTime);

	}
	public void MoveRight(){
		
		if (hit || isDead) {
			return;
		}
		myTranform.eulerAngles = Vector3.zero;

		if (!jumpt) {
			anim.SetInteger ("change", 1);
			anim.Play ("Move");
		}
		myTranform.Translate (Vector3.right * 3 * Time.deltaTime);
	}
	public void Jumpt(){

		if (hit || isDead) {
			return;
		}

		if (!jumpt) {
			myRig.velocity = Vector2.up * 7;
			anim.SetInteger ("change", 5);
			SoundControll.Instance.PlayNinja (5);
			jumpt = true;
		}
	}
	public void Fight(){
		if (hit || isDead) {
			return;
		}

		if (!jumpt) {

			if (Time.time - timeAttack < 0.5f) {
				anim.SetInteger ("change", 3);
				SoundControll.Instance.PlayNinja (0);
			} else {
				anim.SetInteger ("change", 4);
				timeAttack = Time.time;
				SoundControll.Instance.PlayNinja (1);
			} 
		} else {
			airAttack = true;
			SoundControll.Instance.PlayNinja (2);
		}

	}
	public void PressUp(){
		anim.SetInteger ("change", 2);
	}

	private void OnCollisionEnter2D(Collision2D coli){

		// Any collision counts as landing, and it also ends the knockout state.
		if (jumpt) {
			airAttack = false;
			jumpt = false;
			anim.SetInteger ("ground", 1);
		}
		if (hit) {
			hit = false;
			anim.Play ("IDLE");
		}
	}
	private void OnTriggerEnter2D(Collider2D coli){
		takeHit (10);
	}

	public void takeHit(float dame){
		
		anim.Play ("Hit");
		SoundControll.Instance.PlayNinja (3);
		TinhDame (dame);

	}
	/// <summary>
	/// hit stays true until the next OnCollisionEnter2D, so further knockouts and all input are
	/// ignored until then.
	/// </summary>
	public void takeNockOut(float dame){
		if (hit) {
			return;
		}
		
		hit = true;
		anim.Play ("KnockOut");
		anim.SetInteger ("change", 12);
		anim.SetInteger ("ground", 12);
		myRig.velocity = Vector2.up * 5;
		SoundControll.Instance.PlayNinja (4);
		TinhDame (dame);
	}

	private void TinhDame(float dame){

		myHP -= dame;

		imgHP.fillAmount = myHP / maxHP;

		// myHP 5 hit for 10 becomes -5, health goes 3 to 2, icon 2 is hidden and HP refills to
		// 500. At zero lives isDead is set and game over is shown.
		if (myHP <= 0 && health > 0) {
			health--;
			imgHealth [health].gameObject.SetActive (false);
			if (health <= 0) {
				isDead = true;
				UIControll.Instance.ShowGameOver ();
				Debug.Log ("thua cmnr");
			} else {
				myHP = maxHP;
				imgHP.fillAmount = 1;
			}

		}

	}
	int countSkill;

	/// <summary>
	/// Hits each TakeDameEnemy within 0.5 of the first child; countSkill counts casts that found
	/// colliders, so casts 1 to 4 pass false, the fifth passes true and the count resets.
	/// </summary>
	private void SkillE(float dame){
		Collider2D[] coli = Physics2D.OverlapCircleAll (transform.GetChild (0).position, 0.5f, layer);

		if (coli.Length > 0) {
			countSkill++;
			for (int i = 0; i < coli.Length; i++) {

				if (coli [i].gameObject.GetComponent<TakeDameEnemy> () != null) {

					if (countSkill < 5) {
						coli [i].gameObject.GetComponent<TakeDameEnemy> ().takeDame (dame, false);
					} else {
						coli [i].gameObject.GetComponent<TakeDameEnemy> ().takeDame (dame, true);
					}

				}
			}
			if (countSkill >= 5) {
				countSkill = 0;
			}
		}
	}
	/// <summary>
	/// Same area as SkillE, but every hit passes true.
	/// </summary>
	private void SkillR(float dame){
		Collider2D[] coli = Physics2D.OverlapCircleAll (transform.GetChild (0).position, 0.5f, layer);

		if (coli.Length > 0) {
			for (int i = 0; i < coli.Length; i++) {

				if (coli [i].gameObject.GetComponent<TakeDameEnemy> () != null) {
					coli [i].gameObject.GetComponent<TakeDameEnemy> ().takeDame (dame, true);

				}
			}
		}
	}

	public void SaveStatus(){
		PlayerPrefs.SetInt ("health", health);
		PlayerPrefs.SetFloat ("hp", myHP);
	}

	/// <summary>
	/// Adds one life, shows its icon, refills HP, and clears isDead on each enemy in
	/// instanceEnemy.Instance.listEnemy.
	/// </summary>
	public void ReSpawn(){
		isDead = false;
		health++;
		imgHealth [health - 1].gameObject.SetActive (true);
		myHP = maxHP;
		imgHP.fillAmount = 1;

		foreach (GameObject item in instanceEnemy.Instance.listEnemy) {
			item.GetComponent<TakeDameEnemy> ().isDead = false;
		}
	}
}

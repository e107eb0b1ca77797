/*
 * Turret logic that turns a head toward theTarget, fires paired bullets and joins or leaves the
 * list from J3.GetEnemyList() depending on distance and visibility. Each Update runs, in order,
 * the death check, animation, aiming and firing, audio, list membership and the lock-on cursor.
 * The state and audioState strings carry the mode between these steps: ShootAtJ3 sets them, and
 * PatrolArea and AudioState act on them.
 */
using UnityEngine;


public class SentryGun : MonoBehaviour {
	
	private RaycastHit hit;

	private string audioState;
	public GameObject bullet;
	private int currentNode;
	private float dist;
	private int enemyTargetIndex;
	public GameObject explosion;
	private float fireRate;
	private bool hasLockOn;
	private int health;
	private int id;
	private bool inTargetList;
	private bool isTarget;
	public GameObject lockOn;
	private GameObject lockOnCursor;
	private int nodePath;
	private string state;
	private float theSpeed;
	public Transform theTarget;


	/// <summary>
	/// Health 40 means 40 hits, because each bullet trigger removes 1 and the turret dies once
	/// health drops below 1.
	/// </summary>
	public SentryGun(){
		theSpeed = 2.0f;
		health = 40;
		currentNode = 1;
		this.state = "idle";
		this.audioState = "ready";
	}
	
	private void AddToJ3EnemyList(){
		J3.GetEnemyList ().Add (this.gameObject);
		this.inTargetList = true;
	}
	/// <summary>
	/// play starts both sources once and then moves to wait, so they are not restarted every frame.
	/// stop stops them on every call until ShootAtJ3 asks to play again.
	/// </summary>
	private void AudioState(){
		if ( audioState == "play"){ 
			this.audio.Play();
			this.transform.Find("lookAtMesh").audio.Play();
			audioState = "wait";
			
		}else if ( audioState == "stop"){ 
			this.transform.Find("lookAtMesh").audio.Stop();
			this.audio.Stop();
		}
		if(GameObject.Find ("J3") == null ) {audioState = "stop"; }
		
	}

	/// <summary>
	/// Beyond 15 units the turret leaves the list. Within 15 it joins only while rendered, and it
	/// spawns one cursor while its index equals J3.GetCurrentTarget(). At exactly 15 nothing
	/// changes.
	/// </summary>
	private void CheckTargetStatus ()
	{
		if(this.state != "die" && GameObject.Find("J3") != null ){
			// If this object is absent from the list, the previous index stays.
			for(int i = 0; i < J3.GetEnemyList().Count; ++i){
				if (J3.GetEnemyList()[i] == this.gameObject){
					enemyTargetIndex = i;
				}
			}
			float itsDistance = Vector3.Distance (this.transform.position, GameObject.Find ("J3").transform.position);
			if (itsDistance > 15.0f){
				if (this.inTargetList) {
					this.DeleteFromJ3EnemyList ();
				}
			} else if (itsDistance < 15.0f) {
				if (!this.inTargetList) {
					if (this.renderer.isVisible){ this.AddToJ3EnemyList ();
					}else{this.DeleteFromJ3EnemyList (); }
				}else if(this.inTargetList){
					if(this.enemyTargetIndex == J3.GetCurrentTarget()){
						if(this.renderer.isVisible){if(!this.hasLockOn){this.MakeCursor();}
						}else{this.DeleteFromJ3EnemyList ();}
					}else if(J3.GetCurrentTarget() != this.enemyTargetIndex){if(this.hasLockOn){this.DestroyCursor();}}
				}
			}
		}
	}
	
	private void DeleteFromJ3EnemyList(){
		J3.GetEnemyList ().Remove (this.gameObject);
		this.DestroyCursor ();
		this.inTargetList = false;
	}

	private void DestroyCursor ()
	{
		Destroy (this.lockOnCursor);
		this.isTarget = false;
		this.hasLockOn = false;
	}

	private void DestroySentryGun ()
	{
		if (this.health < 1){ this.state = "die";}
		if (this.state == "die") {
			Instantiate(this.explosion, this.transform.position, this.transform.rotation);
			this.DeleteFromJ3EnemyList();
			Destroy (this.gameObject);
		}
	}


	private void Fire ()
	{
		// This gains 6 per second. At a deltaTime of 0.02 it adds 0.12 a frame and passes 1 on the
		// ninth frame, which fires one bullet from each barrel.
		this.fireRate = this.fireRate + 1 * (Time.deltaTime * 6);
		if (this.fireRate > 1) {
			this.fireRate = 0;
			GameObject bulletR = Instantiate (bullet, this.transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.position, this.transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.rotation) as GameObject;
			bulletR.tag = "bulletEnemy";
			bulletR.GetComponent<Bullet>().SetTarget(GameObject.Find("J3.Mesh"));
			GameObject bulletL = Instantiate (bullet, this.transform.Find ("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.position, this.transform.Find ("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.rotation) as GameObject;
			bulletL.tag = "bulletEnemy";
			bulletL.GetComponent<Bullet>().SetTarget(GameObject.Find("J3.Mesh"));
		}
	}
	
	public int GetTargetIndex ()
	{
		return this.enemyTargetIndex;
	}
	
	public bool GetTargetList ()
	{
		return inTargetList;
	}
	
	private void IsCurrentTarget ()
	{
		if(!hasLockOn && isTarget)	{
			this.MakeCursor();
		}
	}
	private void MakeCursor(){
		this.lockOnCursor = Instantiate (lockOn, GameObject.Find ("Camera").transform.position, GameObject.Find ("Camera").transform.rotation) as GameObject;
		this.lockOnCursor.GetComponent<LockOn>().SetTarget(this.gameObject);
		this.isTarget = true;
		this.hasLockOn = true;
	}

	/// <summary>
	/// Unlike DestroySentryGun, this removes the turret without spawning the explosion.
	/// </summary>
	public void MissleDamage ()
	{
		DeleteFromJ3EnemyList();
		Destroy (this.gameObject);
	}
	
	private void OnBecameInvisible (){
		this.DeleteFromJ3EnemyList ();
		
		// Each non-null entry overwrites the choice, so the last one wins. With three live entries
		// the current target becomes 2, and an empty list leaves it unchanged.
		for(int i = 0; i < J3.GetEnemyList().Count; ++i){
			if(J3.GetEnemyList()[i] != null){
				J3.SetCurrentTarget(i);
			}
		}
	}
	
	private void OnBecameVisible (){
		AddToJ3EnemyList ();
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.tag == "bullet"){
			this.transform.Find ("lookAtMesh/gunL").audio.Play ();
			this.health = this.health - 1;
		}
	}
	
	private void PatrolArea ()
	{
		if(this.state == "patrol"){ this.animation.Play("idle"); 
		}else if(this.state == "shoot"){ this.animation.Play("fire");
			// This also ends shoot mode when blocked sight keeps ShootAtJ3 from doing so.
			if(GameObject.Find("J3") != null){if(Vector3.Distance(gameObject.transform.position, GameObject.Find("J3").transform.position) > 20.0f){ this.state = "patrol";}}
			
		}
	}

	public void SetID (int id)
	{
		// A turret named SentryGun given id 3 becomes SentryGun3.
		this.name = this.name + id;
		this.nodePath = id;
	}
	
	private void ShootAtJ3 ()
	{
		if(this.state != "die" && GameObject.Find("J3") != null ){
			// Aiming needs the first collider on the line to be named J3. Any other hit leaves the
			// state unchanged, and no hit returns the turret to patrol.
			if(Physics.Linecast(transform.position, theTarget.transform.position, out this.hit)){
				if(hit.collider.gameObject.name == "J3"){
					float dist = Vector3.Distance(this.transform.Find("lookAtMesh").transform.position, GameObject.Find("J3").transform.position);
					if(dist < 20.0f){
						Quaternion theRot = Quaternion.LookRotation((theTarget.position - this.transform.Find("lookAtMesh").transform.position));
						// Slerp by Time.deltaTime turns the head only part way each frame, so
						// firing waits until the aim is within 20 degrees.
						this.transform.Find("lookAtMesh").transform.rotation = Quaternion.Slerp(this.transform.Find("lookAtMesh").transform.rotation,theRot,Time.deltaTime);
						Vector3 targetDir = theTarget.position - this.transform.Find("lookAtMesh").transform.position;
						float angle = Vector3.Angle(targetDir, this.transform.Find("lookAtMesh").transform.forward);
						if(angle < 20.0f){
							this.state = "shoot";
							Fire();
							if(!this.audio.isPlaying){
								this.audioState = "play";
							}
						}
					}else if (dist > 20.0f){
						this.state = "patrol";
						audioState = "stop";
					}
				}
			}else{
				this.state = "patrol";
			}
		}
	}
	
	private void Start () {
	}
	
	private void Update () {
		this.DestroySentryGun();
		this.PatrolArea();
		this.ShootAtJ3();
		this.AudioState();
		this.CheckTargetStatus ();
		this.IsCurrentTarget ();
	}
}

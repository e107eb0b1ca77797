/*
 * Drives an enemy soldier that watches for the object named J3, turns toward it and fires bullets
 * at it while it is within 30 units and in line of sight, and otherwise falls back to patrol
 * animation. Each frame, Update runs the death check, animation and firing, aiming, gun audio, and
 * then membership in J3's shared enemy list, in that order. Membership in that list and its index
 * decide whether this soldier shows a lock-on cursor. Death comes from reaching zero health or
 * from MissleDamage.
 */
using System.Collections.Generic;
using UnityEngine;

public class soldierController : MonoBehaviour
{
    public GameObject lockOn;
    public GameObject explosion;
    public GameObject bullet;
    RaycastHit hit = new RaycastHit();
    float theSpeed = 2f;
    int health = 30;
    float dist;
    /// <summary>
    /// Starts at "idle", which PatrolArea ignores; ShootAtJ3 moves it to "patrol" or "shoot", and
    /// DestroySoldier moves it to "die", which stops aiming and list updates.
    /// </summary>
    int currentNode = 1;
    Animator animator;
    string state = "idle";
    string audioState = "ready";
    int nodePath;
    public Transform theTarget;

    public int enemyTargetIndex;
    /// <summary>
    /// Accumulates time toward the next shot in Fire; it is reset to 0 after each shot.
    /// </summary>
    float fireRate = 0;
    int id;
    bool inTargetList = false;
    GameObject lockOnCursor;
    bool isTarget = false;
    bool hasLockOn = false;



    void Start()
    {
        animator = GetComponent<Animator>();
    }



    /// <summary>
    /// The order matters: DestroySoldier runs first so a soldier that has just died is already in
    /// "die" before ShootAtJ3 and CheckTargetStatus check the state.
    /// </summary>
    void Update()
    {
        DestroySoldier();
        PatrolArea();
        ShootAtJ3();
        AudioState();
        CheckTargetStatus();
        IsCurrentTarget();
    }//END UPDATE


    void IsCurrentTarget()
    {
        if(!hasLockOn && isTarget)
            MakeCursor();
    }

    void MakeCursor()
    {
        // The cursor spawns at the object named "Camera", so a scene without it makes this line
        // fail.
        lockOnCursor = (GameObject)Instantiate(lockOn, GameObject.Find("Camera").transform.position, GameObject.Find("Camera").transform.rotation);
        lockOnCursor.GetComponent<LockOn>().SetTarget(this.gameObject);
        isTarget = true;
        hasLockOn = true;
    }

    void DestroyCursor()
    {
        Destroy(lockOnCursor);
        isTarget = false;
        hasLockOn = false;
    }

    public bool GetTargetList()
    {
        return inTargetList;
    }

    public int GetTargetIndex()
    {
        return enemyTargetIndex;
    }

    public int SetTargetIndex(int newIndex)
    {
        enemyTargetIndex = newIndex;
        return newIndex;
    }

    /// <summary>
    /// The entry is appended first, then the list is scanned for it; if the object occurs more than
    /// once, the last matching index is kept.
    /// </summary>
    void AddToJ3EnemyList()
    {

        J3.GetEnemyList().Add(this.gameObject);

        //gets the index of this enemy in Potentials List of J3
        for (int i = 0; i < J3.GetEnemyList().Count; i++)
        {
            if (this.gameObject == J3.GetEnemyList()[i])
            {
                enemyTargetIndex = i;
            }
        }
        inTargetList = true;
    }

    void DeleteFromJ3EnemyList()
    {

        J3.GetEnemyList().Remove(this.gameObject);
        DestroyCursor();
        inTargetList = false;
    }

    /// <summary>
    /// The index is recomputed every frame because removing other soldiers from J3's list shifts
    /// the later entries down.
    /// </summary>
    void CheckTargetStatus()
    {
        if(state != "die")
        {
            if (GameObject.Find("J3") != null)
            {
                for (int i = 0; i < J3.GetEnemyList().Count; i++)
                {
                    if (J3.GetEnemyList()[i] == this.gameObject)
                    {
                        enemyTargetIndex = i;
                    }
                }
                //Test J3 Distance 
                float targetDist = Vector3.Distance(this.transform.position, GameObject.Find("J3").transform.position);
                // A distance of exactly 30 matches neither branch, so the membership state stays
                // as it was.
                if (targetDist > 30)
                {
                    if (inTargetList)
                    {
                        DeleteFromJ3EnemyList();
                    }
                }
                else if (targetDist < 30)
                {

                    if (!inTargetList)
                    {
                        if (this.renderer.isVisible)
                        {
                            AddToJ3EnemyList();
                        }
                        else
                        {
                            DeleteFromJ3EnemyList();
                        }
                    }
                    else if (inTargetList)
                    {
                        // Only the soldier whose list index equals J3's current target gets a
                        // cursor, and only while its renderer is visible; leaving view removes it
                        // from the list.
                        if (enemyTargetIndex == J3.GetCurrentTarget())
                        {
                            if (this.renderer.isVisible)
                            {
                                if (!hasLockOn)
                                {
                                    MakeCursor();
                                }
                            }
                            else
                            {
                                DeleteFromJ3EnemyList();
                            }

                        }
                        else if (J3.GetCurrentTarget() != enemyTargetIndex && hasLockOn)
                        {
                            DestroyCursor();
                        }
                    }
                }
            }
        
        }
        
    }

    /// <summary>
    /// For example, id 3 turns a name "Soldier" into "Soldier3" and stores 3 as nodePath.
    /// </summary>
    public void SetID(int id)
    {
        this.name = this.name + id;
        nodePath = id;
    }

    void OnBecameVisible()
    {
        AddToJ3EnemyList();
    }

    /// <summary>
    /// After leaving the list, the loop hands J3 the highest index that still holds a non-null
    /// entry. If the list is empty, the current target is not changed.
    /// </summary>
    void OnBecameInvisible()
    {
        DeleteFromJ3EnemyList();

        for(int i = 0; i < J3.GetEnemyList().Count; i++)
        {
            if(J3.GetEnemyList()[i] != null)
            {
                J3.SetCurrentTarget(i);
            }
        }
    }
    void Fire()
    {
        // This adds six times the frame time, so a shot comes a little over every sixth of a
        // second. At 60 fps each frame adds about 0.1, and the value must exceed 1 before it
        // resets.
        fireRate += 1 * (Time.deltaTime * 6);
        if (fireRate > 1)
        {
            fireRate = 0;
            GameObject theBullet = (GameObject)Instantiate(bullet, this.transform.Find("AssaultGun 1").transform.position, this.transform.Find("AssaultGun 1").transform.rotation);
            theBullet.tag = "bulletEnemy";
            theBullet.GetComponent<Bullet>().SetTarget(GameObject.Find("J3"));
        }
    }

    /// <summary>
    /// Each collider tagged "bullet" costs one point, so the starting health of 30 takes 30 hits.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bullet")
        {
            this.transform.Find("lookAtMesh").audio.Play();
            health -= 1;
        }
    }

    /// <summary>
    /// For "patrol" and "shoot", the Idle/Shoot bools are switched only when the base layer is in
    /// the opposite state. Firing continues until J3 is more than 30 units away.
    /// </summary>
    void PatrolArea()
    {
        if (state == "patrol")
        {
            if (animator)
            {
                AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
                if (currentBaseState.IsName("Base Layer.Shoot"))
                {
                    animator.SetBool("IsIdle", true);
                    animator.SetBool("IsShoot", false);
                }
            }
        }
        else if (state == "shoot")
        {
            if (animator)
            {
                AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
                if (currentBaseState.IsName("Base Layer.Idle"))
                {
                    animator.SetBool("IsShoot", true);
                    animator.SetBool("IsIdle", false);
                }
            }
            Fire();
            if (GameObject.Find("J3") != null && Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position) > 30f)
            {
                state = "patrol";
            }
        }
    }

    void ShootAtJ3()
    {
        if (state != "die")
        {
            if (GameObject.Find("J3") != null)
            {
                // theTarget must be assigned. The soldier only reacts when the first collider on
                // the line to it is named "J3"; if the line hits nothing, the state is left
                // unchanged.
                if (Physics.Linecast(this.transform.position, theTarget.transform.position, out hit))
                {
                    if (hit.collider.gameObject.name == "J3")
                    {
                        float dist = Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position);
                        if (dist < 30f)
                        {	// Here we create a rotation that looks at the player,	
                            // and we slerp there	
                            Quaternion rotation = Quaternion.LookRotation(theTarget.position - transform.position);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2);

                            // The soldier turns toward the target gradually. It switches to
                            // "shoot" only once the target is within 20 degrees of its forward
                            // direction.
                            Vector3 relative = theTarget.position - transform.position; if (Vector3.Angle(relative, transform.forward) < 20)
                            {
                                state = "shoot";
                                //if not playing shoot
                                if (!this.transform.Find("lookAtMesh/gun").audio.isPlaying) { audioState = "play"; }
                            }
                        }
                        else if (dist > 30f)
                        {
                            state = "patrol";
                        }
                    }
                    else
                    {
                        state = "patrol";
                    }
                }
            }

            else
            {
                state = "patrol";
            }
        }   
    }

    void AudioState()
    {
        // "play" triggers one Play call, then "wait" holds until ShootAtJ3 requests another.
        if (audioState == "play")
        {
            this.transform.Find("lookAtMesh/gun").audio.Play();
            audioState = "wait";
        }
    }
    

    /// <summary>
    /// Unlike health-based death, this removes the soldier from J3's list and destroys it at once,
    /// without the death animation.
    /// </summary>
    public void MissleDamage()
    {
        Instantiate(explosion, transform.position, transform.rotation);
        
        DeleteFromJ3EnemyList();
        
        Destroy(this.gameObject);
    }


    /// <summary>
    /// While in "die", the removal from the list and the 1.5-second delayed destroy repeat each
    /// frame until the object is gone. IsDead is set only from the Idle or Shoot animation states.
    /// </summary>
    void DestroySoldier()
    {
        if (health < 1)
        {
            state = "die";
        }

        if (state == "die")
        {
            if (animator)
            {
                AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
                if (currentBaseState.IsName("Base Layer.Idle") || currentBaseState.IsName("Base Layer.Shoot"))
                {
                    animator.SetBool("IsDead", true);

                }
            }

            DeleteFromJ3EnemyList();
            Destroy(this.gameObject, 1.5f);
        }
    }//END DESTROY
}//END CLASS

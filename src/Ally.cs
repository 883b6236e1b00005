/*
 * Drives one tameable creature. After AddToHerd it follows the player, and when the player attacks
 * it turns on that enemy and hits it from an animation event. Update runs down the aggro and
 * attack timers, and a once-a-second coroutine sets out_of_range, which FixedUpdate uses to walk
 * forward. The Animator links these steps through the Agrro, InterractRange and AttackEnable
 * parameters. Update and the range check do nothing until ally is true, and FixedUpdate does
 * nothing until a target is set.
 */
using UnityEngine;
using System.Collections;

public class Ally : MonoBehaviour , IInterractable {

	public bool ally;
	public bool child_flag;

	public float move_speed;
	public int damage;
	public float attack_range_sqr;
	public float follow_range_sqr;
	public float agrro_time;
	public float attack_cd;

	public Animator anim;
	public AnimationEventRef anim_event;
	public GameObject prefab;


	public event System.Action<Ally> OnTame;
	public bool AttackingEnemy => enemy != null;
	public float rotation_speed = 1f;

	private float current_attack_cd;
	private float current_agrro_time;
	private NPCBehaviour enemy;
	private PlayerController player;
	private Transform target;
	private bool out_of_range;

	public StatisticBox statBox;

	public void AddToHerd()
	{
		ally = true;
		statBox.AddToHerd();

		player = PlayerController.Instance;

		// The first enemy the player attacks is kept until the aggro timer runs out. Later attacks
		// only refresh the timer and the target, so the creature stays on its current foe.
		player.OnAttackEnemy += (obj) =>
		{
			if (enemy == null) {
				enemy = obj;
			}
			target = enemy.transform;
			anim.SetBool ("Agrro", true);
			current_agrro_time = agrro_time;
		};
		if (OnTame != null) {
			OnTame (this);
		}
		// AE_Attack is bound to slot 0 of the relay, so the attack animation event must call the
		// relay's first method.
		anim_event.Init (new System.Action[] { AE_Attack });
		StartCoroutine ("cr_CheckRange");


	}

	public void MakeBaby()
	{
		child_flag = true;
	}



	void Update()
	{
		if (!ally) {
			return;
		}
		CheckAgrroTimer ();
		CheckAttackTimer ();
	}

	void CheckAgrroTimer()
	{
		if (current_agrro_time > 0) {
			current_agrro_time -= Time.deltaTime;
		} else {
			enemy = null;
			target = player.transform;
			anim.SetBool ("Agrro", false);
		}
	}

	void CheckAttackTimer()
	{
		if (current_attack_cd > 0) {
			current_attack_cd -= Time.deltaTime;
		} else {
			// The trigger is set on every frame once the cooldown is spent. Only a landed hit in
			// AE_Attack starts the cooldown again.
			anim.SetTrigger ("AttackEnable");
		}
	}

	void AE_Attack()
	{
		if (!AttackingEnemy) {
			return;
		}
		enemy.TakeDamage (damage);
		current_attack_cd = attack_cd;
	}

	System.Collections.IEnumerator cr_CheckRange()
	{
		WaitForSeconds wfs = new WaitForSeconds (1f);
		while (true) {
			yield return wfs;
			if (!ally) {
				continue;
			}
			if (target == null) {
				continue;
			}
			// The threshold depends on the mode: attack_range_sqr while fighting, follow_range_sqr
			// otherwise. Both are squared, so a value of 100 means 10 units.
			out_of_range = Vector3.SqrMagnitude (target.position - transform.position) > (AttackingEnemy ? attack_range_sqr : follow_range_sqr);
			anim.SetBool ("InterractRange", !out_of_range);
		}
	}



	Quaternion target_rotation;
	void FixedUpdate()
	{
		if (target == null) {
			return;
		}
		target_rotation =  Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
		// Movement is along local forward only, so the slerp above is what aims it.
		if (out_of_range) {
			transform.Translate (0, 0, move_speed*Time.fixedDeltaTime);

		}
	}

	#region IInterractable implementation

	public MonoBehaviour GetMB ()
	{
		return this;
	}

	public InterractableType interractale_type {
		get {
			return InterractableType.Ally;
		}
	}

	#endregion


}

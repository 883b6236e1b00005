/*
 * Makes a creature trail the player. FixedUpdate always turns it toward the player and moves it
 * forward while out_of_range is set. A once-a-second check sets that flag when the creature is
 * farther than the square root of Sqr_Range, which is 9 units for 81. The property setter copies
 * the flag into the Animator's Walk bool.
 */
using UnityEngine;
using System.Collections;

public class FollwingAnimals : MonoBehaviour {
	public float Sqr_Range = 81;

	public float rotation_speed = 5;
	public float move_speed;


	Animator anim;
	Transform player;
	public bool out_of_range_;
	public bool out_of_range{
		get{
			return out_of_range_;
		}
		set{
			out_of_range_ = value;
			anim.SetBool ("Walk" , out_of_range_);
		}
	}
	void Start()
	{
		player = MainConroller.Instance.player.transform;
		StartCoroutine ( cr_CheckRange ());
		// Half the player's base_speed replaces whatever move_speed was set in the inspector.
		move_speed = MainConroller.Instance.player.base_speed/2;
		// The coroutine waits one second before its first check, so anim is set before the setter
		// uses it.
		anim = GetComponentInChildren<Animator> ();
	}

	IEnumerator cr_CheckRange()
	{
		WaitForSeconds wfs = new WaitForSeconds (1f);
		while (true) {
			yield return wfs;
			out_of_range = Vector3.SqrMagnitude (player.position - transform.position) > Sqr_Range;
		}
	}

	Quaternion target_rotation;
	void FixedUpdate()
	{
		 target_rotation =  Quaternion.LookRotation(player.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
		if (out_of_range) {
			transform.Translate (0, 0, move_speed*Time.fixedDeltaTime);

		}
	}

}

/*
 * Steers the object toward target every physics step, turning only around the vertical axis and
 * moving straight at it in world space; nothing happens while target is the object's own
 * transform.
 */
using UnityEngine;

public class NPCDance : MonoBehaviour {
    private Transform myTransform;
    public string Key;

    private Quaternion target_rotation;
    public float speed;
    public float rotation_speed;
    public Transform target;
    public Transform MyTransform{
        get{
            if (myTransform == null) {
                myTransform = GetComponent<Transform>();
            }
            return myTransform;
        }
    }
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
        if (!target.Equals(MyTransform)) {
            target_rotation = Quaternion.LookRotation(target.position - MyTransform.position);
            target_rotation = Quaternion.Euler(0, target_rotation.eulerAngles.y, 0);
            MyTransform.rotation = Quaternion.Slerp(MyTransform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
            MyTransform.rotation = Quaternion.Euler(0, MyTransform.eulerAngles.y, 0);
            float step = speed * Time.fixedDeltaTime;
            // Normalizing makes the move a fixed number of units per second whatever the distance,
            // e.g. speed 4 at a 0.02 s step moves 0.08 units.
            Vector3 value = (target.position - MyTransform.position).normalized;
            MyTransform.Translate(value*step, Space.World);
        }
    }
}

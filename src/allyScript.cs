/*
 * Holds setup and targeting for an ally creature: at start it remembers the player object and its
 * own position and picks a stance flag, and while isAlly is set it keeps one nearby animal as its
 * enemy.
 */
using UnityEngine;

public class allyScript : MonoBehaviour {

    public bool isAlly;
    public bool needFight;
    public int lvlNeed;

    public float turnSpeed;
    private bool changeRot;
    private bool changeStand;
    private bool changeWalkRot;
    public Animation anim;
    private GameObject pl;
    private GameObject enemy;
    public float damage;
    private Vector3 startPos;
    public Texture[] horseTexture;
    public SkinnedMeshRenderer mat;
    public string[] stayAnims;
    public bool bred;
    public bool iAmYourChild;
    public GameObject plane;
	// Use this for initialization
	void Start () {
        pl = GameObject.Find("Player");
        startPos = transform.position;

        // Random.Range with ints excludes the upper bound, so r is 0 or 1 and changeStand is true
        // half the time.
        int r = Random.Range(0,2);
        switch (r)
        {
            case 0:
                {
                    changeStand = false;
                    break;
                }
            case 1:
                {
                    changeStand = true;
                    break;
                }
        }
        // iAmYourChild forces bred on and resets scale to 1.
        if (iAmYourChild)
        {
            bred = true;
            transform.localScale = new Vector3(1,1,1);
            
        }
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("ally"))
        {
            // Pushing back with the reversed impulse separates allies that bump into each other.
            GetComponent<Rigidbody>().AddForce(coll.impulse * -1);

        }

    }

    void OnTriggerStay(Collider coll)
    {
        if (isAlly && coll.CompareTag("Animal") && enemy == null)
        {
            enemy = coll.gameObject;
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (isAlly && coll.CompareTag("Animal"))
        {
            // Any animal leaving clears enemy, even one other than the tracked animal;
            // OnTriggerStay then picks the next animal still inside.
            enemy = null;
        }
    }
}

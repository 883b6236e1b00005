/*
 * Keeps the object's own SphereCollider off while timer counts down, and clears the chosen
 * creature references and hides the get-ally button when a neutral, ally or mission-giver collider
 * leaves the trigger.
 */
using UnityEngine;

public class neutralToAlly : MonoBehaviour {
    public Sprite herd_sprite;
    public Sprite baby_sprite;
    public GameObject btnGetAlly;
    private GameObject ally;
    private GameObject allyLover;
    private float timer;
    private GameObject misObj;
    public GameObject plGm;
    public GameObject hChild;
    public GameObject textLvl;
    public Transform parent;

    public StatisticBox box;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
 void Update () {
        // Timer drops by frame time; once it is zero or below the collider comes back on, so a
        // positive timer acts as a cooldown in seconds.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            gameObject.GetComponent<SphereCollider>().enabled = false;

        }
        else
        if (!(gameObject.GetComponent<SphereCollider>().enabled))
        {
            gameObject.GetComponent<SphereCollider>().enabled = true;

        }
    }

    void OnTriggerEnter(Collider coll)
 {


    }

    void OnTriggerExit(Collider coll)
    {
        // Each tag gets the same reset, so ally, misObj and allyLover are cleared together and
        // none outlives the others.
        if (coll.CompareTag("neutral"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);

        }

        if (coll.CompareTag("ally"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);

        }

        if (coll.CompareTag("misGiver"))
        {

            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
        }
    }

    public void GetOverHere()
    {
        
    }

}

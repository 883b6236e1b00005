/*
 * Switches the scene between underwater and above-water looks when the player crosses the water
 * line. Update calls SetUnderwaterEffect only when the state differs from the previous frame. That
 * call changes fog, the camera animation, the water plane's facing, the music, the tagged object
 * groups, the extra shader components and terrain foliage together. The tagged groups are
 * collected once in Start, so objects tagged later are not switched.
 */
using UnityEngine;

public class CameraUnderwater : MonoBehaviour {

	public Terrain terrain;

    public Transform water_trans;
    public Transform camera_target;        

    public Animator anim;
    
    public MonoBehaviour[] shaders;

    public Vector3 anim_camera_target_position;

    bool underwater_prev_frame;

    GameObject[] above_water_objects;
    GameObject[] under_water_objects;

    public AudioSource music;
    public AudioClip underwater_music;
    public AudioClip abovewater_music;

    void Start()
    {
        above_water_objects = GameObject.FindGameObjectsWithTag("AboveWater");
        under_water_objects = GameObject.FindGameObjectsWithTag("UnderWater");
    }
	
    public bool IsUnderwater
    {
        get{  
            // The line is water_level raised by anim_camera_target_position.y.
            return PlayerController.Instance.position.y < PlayerController.Instance.water_level + anim_camera_target_position.y;
        }
    }    

    void Update()
    {        

        bool cur_underwater = IsUnderwater;
        if(cur_underwater != underwater_prev_frame)
        {
            SetUnderwaterEffect(cur_underwater);
        }
        // underwater_prev_frame starts false, so a player who starts underwater switches on the
        // first frame. A player who starts above water gets no call at all.
        underwater_prev_frame = cur_underwater;
    }    


    void SetUnderwaterEffect(bool value)
    {
        RenderSettings.fog = value;

        anim.Play(value ? "ToUnderWater" : "ToAboveWater");
        // Setting the y scale to -1 mirrors the water plane so it can be seen from below.
        water_trans.localScale = new Vector3(water_trans.localScale.x, value ? -1 : 1, water_trans.localScale.z);

        music.Stop();
        music.clip = value ? underwater_music : abovewater_music;
        music.volume = value ? 0.8f  : 0.05f;
        music.Play();

        foreach (var o in under_water_objects)
        {
            o.SetActive(value);
        }

        foreach (var o in above_water_objects)
        {
            o.SetActive(!value);
        }

        foreach (var s in shaders)
        {
            s.enabled = value;
        }


		terrain.drawTreesAndFoliage = value;
			
    }

}

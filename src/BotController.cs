/*
 * Spawns pooled food and NPCs at random spots around the player and tracks them. It returns them
 * to the pool when they are eaten, destroyed or too far away. A coroutine runs every respawn_cd
 * seconds: it culls distant objects and adds one object while the count is under max_objects. Each
 * pooled GameObject gets one NPCNode in all_inited_npc the first time it is popped, and its
 * handlers are subscribed only then. objects_spawned holds only the objects currently in play.
 * Other code can ask for a specific key through FindWithKey or Spawn and listen to the death and
 * eaten events relayed here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class BotController : MonoBehaviour {

    /// <summary>
    /// Assigned in Init, so it is null before Init runs.
    /// </summary>
    public static BotController Instance;

	public float max_spawn_radius;
	public float min_spawn_radius;
	public float destroy_radius_sqr;
	public int max_objects;
	public float respawn_cd;
	public LayerMask layer_mask;
	public GameObject obj_with_allowed_layer;

	private MonoPull pull;
	public string Key= "Orca";

	public event System.Action<NPCBehaviour> OnDeath;
	public event System.Action<Food> OnSpawn;
	public event System.Action<Food> OnEated;
	public event System.Action<NPCBehaviour> OnEatedListner;
	public event System.Action<Food> OnInit;

	public string[] keys;

	List<NPCNode> objects_spawned;
	List<NPCNode> all_inited_npc;

	Transform player;

    const float raycast_height = 400f;

    public List<NPCBehaviour > GetSpawnedObjects()
    {
        return objects_spawned.Select(i => i.NPC).ToList();
    }

    public void Init()
	{
		Instance = this;
		objects_spawned = new List<NPCNode> ();
		all_inited_npc = new List<NPCNode>();
		pull = MonoPull.Instance;
		player = MainConroller.Instance.player.transform;
		StartCoroutine ("cr_SpawnCD");
	}

	IEnumerator cr_SpawnCD()
	{
		WaitForSeconds wfs = new WaitForSeconds (respawn_cd);
		while (true) {
			yield return wfs;

			for (int i = 0; i < objects_spawned .Count; i++) {
				if (Vector3.SqrMagnitude (objects_spawned [i].position - player.position) > destroy_radius_sqr) {
					// Objects flagged DotReturnPullWhileNotEated stay even when far away; plain food has
					// no flag.
					if (objects_spawned [i].NPC == null || !objects_spawned [i].NPC.DotReturnPullWhileNotEated) {
						ReturnInPull (objects_spawned [i]);
					}
				}
			}
			// Only one object is added per tick, so filling from empty to max_objects takes
			// max_objects ticks.
			if (objects_spawned.Count < max_objects) {
				Spawn ();
			}
		}
	}

	void ReturnInPull(NPCNode node)
	{
		// The node's pull_key is what lets the pool put the object back in the right group.
		pull.Return (node.obj , node.pull_key);
		objects_spawned.Remove (node);
		// Clears the keep-alive flag so a reused NPC starts without it.
		if (node.NPC != null)
			node.NPC.DotReturnPullWhileNotEated = false;
	}

	void Update()
	{
		// Pressing C spawns one object of the inspector Key.
		if (Input.GetKeyDown (KeyCode.C)) {
			SpawnConMenu ();
		}
	}
	[ContextMenu("Spawn")]
	public void SpawnConMenu()
	{
		Spawn (key : this.Key);
	}

	List<NPCBehaviour> GetNPCWithNeededKey(string key)
	{
		
		List<NPCBehaviour> npcWithKey = new List<NPCBehaviour> ();
		foreach (NPCNode x in all_inited_npc) {
			// Searches every node ever created for this key, including pooled ones, and skips dead
			// NPCs.
			if (x.pull_key == key && !x.NPC.Dead) {
				npcWithKey.Add (x.NPC);
			}
		}
		return npcWithKey;
	}
	public NPCBehaviour FindWithKey(string key , bool DoNotDestroy = false)
	{
		
		// Reuses the living NPC that isMinDistanceWithPlayer accepts. Otherwise it spawns a new
		// one with the given keep-alive flag, and the result is null when no spawn position is
		// found.
		NPCBehaviour npc =  GetNPCWithNeededKey (key).Find (NPC => isMinDistanceWithPlayer(NPC , key));
		if (npc == null) {
			npc = Spawn (key, DoNotDestroy);
		}
		return npc;
	}


	/// <summary>
	/// Returns true only when npc's distance to the player exactly equals the smallest distance
	/// among this key's NPCs that carry the keep-alive flag.
	/// </summary>
	bool isMinDistanceWithPlayer(NPCBehaviour npc , string key)
	{
		List<float> samples = new List<float> ();


		List<NPCBehaviour> npcWithKey = GetNPCWithNeededKey (key);

		foreach (NPCBehaviour x in npcWithKey) {
			if (x.DotReturnPullWhileNotEated) {
				samples.Add (Vector3.Distance (x.transform.position , player.position));
			}
		}

		float minDistance = Mathf.Min (samples.ToArray());
		return minDistance == Vector3.Distance (npc.transform.position, player.position);
	}

	public NPCBehaviour Spawn(string key , bool DoNotdestroy = false)
	{

		bool error;
		var pos = GetRndSpawnPosition (out error);
		if (error) {
			return null;
		}

        // An empty key picks a random entry from keys.
        var _key = key == string.Empty ? GetRndObject() : key;


		var obj = pull.Pop (_key);

		obj.transform.position = pos;


		var food = obj.GetComponent<NPCBehaviour> ();

		// Looking up the node by GameObject is how a recycled object is recognized, so only new
		// objects get handlers and OnInit.
		var node = all_inited_npc.Find (x => x.obj == obj);

		if (node == null) {
			node = new NPCNode (obj, _key);
			all_inited_npc.Add (node);


			food.OnDestroy += OnNPCDestroy;
			food.OnDeath += OnNPCDie;
			food.OnEat += OnNPCEaten;
			node.inited = true;

			if(OnInit != null)
				OnInit(food);


		}
		objects_spawned.Add (node);


		food.Init ();
		// The flag is set again on every spawn, so a recycled NPC carries no value from an earlier
		// use.
		food.DotReturnPullWhileNotEated = DoNotdestroy;
		if(OnSpawn != null)
			OnSpawn (food);
		return food;
	}

	/// <summary>
	/// The automatic variant accepts plain Food as well as NPCBehaviour. It subscribes destroy and
	/// death only for NPCs and returns nothing.
	/// </summary>
	void Spawn()
	{
		bool error;
		var pos = GetRndSpawnPosition (out error);
		if (error) {
			return;
		}

		string key = GetRndObject();
		var obj = pull.Pop (key);

        

        obj.transform.position = pos;


        var food = obj.GetComponent<Food>();
		NPCBehaviour npc = null;
		if (food is NPCBehaviour)
        {
			npc = (NPCBehaviour)food;
        }
        
        
        var node = all_inited_npc.Find(x => x.obj == obj);

		if (node == null) {
			node = new NPCNode (obj, key);
			all_inited_npc.Add (node);

            if(food is NPCBehaviour)
            {
				npc.OnDestroy += OnNPCDestroy;
                npc.OnDeath += OnNPCDie;
            }
			
			food.OnEat += OnNPCEaten;
			node.inited = true;

			if(OnInit != null)
				OnInit(food);


		}
		objects_spawned.Add (node);


        if(npc != null)
		npc.Init ();




		if(OnSpawn != null)
			OnSpawn (food);
	}


	public void OnNPCEaten(Food sender)
	{
		// Only objects in play are searched, so an eaten call for an object already returned does
		// nothing.
		var node = objects_spawned.Find (x => x.obj == sender.gameObject);
		if (node == null) {
			return;
		}
		ReturnInPull (node);
		if (OnEated != null) {
			OnEated(sender);
		}
		// OnEated fires for any food, but OnEatedListner fires only when the eaten object has an
		// NPCBehaviour.
		if (OnEatedListner != null && node.NPC != null) {
			OnEatedListner(node.NPC);
		}
	}
	void OnNPCDestroy(NPCBehaviour sender)
	{
		var node = objects_spawned.Find (x => x.NPC == sender);
		if (node == null) {
			return;
		}
		ReturnInPull(node);




	}
	public void OnNPCDie(NPCBehaviour sender)
	{
		if (OnDeath != null) {
			OnDeath (sender);
		}

	}
	/// <summary>
	/// Returns every object in play to the pool but keeps all_inited_npc, so reused objects are
	/// still recognized.
	/// </summary>
	void Clear()
	{

		for (int i = 0; i < objects_spawned.Count ; i++) {
			pull.Return(objects_spawned[i].obj , objects_spawned[i].pull_key);
		}
		objects_spawned.Clear ();

	}



	/// <summary>
	/// Picks a point in a ring around the player and casts a ray down from raycast_height against
	/// layer_mask. The first hit must be on obj_with_allowed_layer's layer, and a second ray cast
	/// down from that point must travel more than 10 units. The height is then random between the
	/// two hits. counter limits ring samples to 100 across all retries, after which error is set.
	/// </summary>
	Vector3 GetRndSpawnPosition(out bool error)
	{
		error = false;


		Vector2 circle = new Vector2();
		bool rangeCheck = false, heightCheck = false;

		RaycastHit hit_1 =  new RaycastHit();
		RaycastHit hit_2 = new RaycastHit();
		int counter = 100;
		while (!heightCheck) {
			while (!rangeCheck) {
				circle = UnityEngine.Random.insideUnitCircle * max_spawn_radius;
				// A point drawn anywhere in the disk is kept only if it lies beyond
				// min_spawn_radius; with radii 50 and 100, about three quarters of the samples
				// pass.
				rangeCheck = circle.x * circle.x + circle.y * circle.y > min_spawn_radius * min_spawn_radius;
				counter--;
				if (counter <= 0) {
					error = true;
					print("Err");
					return Vector3.zero;
				}
			}

			var originPos = new Vector3 (circle.x, raycast_height, circle.y) + player.position;

			Ray ray_1 = new Ray (originPos, -Vector3.up);
			Physics.Raycast (ray_1 , out hit_1 , 800 , layer_mask);

			Ray ray_2 = new Ray (hit_1.point, -Vector3.up);
			Physics.Raycast (ray_2, out hit_2);
			heightCheck =  hit_1.collider != null && hit_1.collider.gameObject.layer == obj_with_allowed_layer.layer && hit_2.distance > 10;
			rangeCheck = false;
		}

        // hit_2 lies below hit_1, so the lower height is passed to Range first.
        return new Vector3(hit_1.point.x, UnityEngine.Random.Range(hit_2.point.y, hit_1.point.y), hit_1.point.z);
	}

	string GetRndObject()
	{
		return keys [UnityEngine.Random.Range (0, keys.Length)];
		
	}

	/// <summary>
	/// Links a pooled GameObject to the pool key it came from and caches its NPCBehaviour, which is
	/// null for plain food.
	/// </summary>
	class NPCNode
	{
		public GameObject obj;
		public string pull_key;
        private NPCBehaviour npc;
        public NPCBehaviour NPC { get { return npc; } }


		public bool inited;
		public NPCNode(GameObject obj , string pull_key)
		{
			this.obj = obj;
			this.pull_key = pull_key;
            npc = obj.GetComponent<NPCBehaviour>();
		
		}

		public Vector3 position
		{
			get
			{
				return obj.transform.position;
			}
		}
	}
}

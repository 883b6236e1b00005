/*
 * Draws a player-centred radar that turns with the player's yaw: each frame every dot is made
 * transparent, then spawned creatures, the NPCBehaviours found at start and transforms registered
 * through AddToRadar each take one child Image, in that order, placed at their horizontal offset
 * from the player. Images 0 and 1 are never used as dots, so dots fill indices from 2 upward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Radar : MonoBehaviour {

    public GameObject pull;
    public Image[] radarObjects;
    public GameObject questBots;

    List<Transform> pullAnimals;
    List<NPCBehaviour> npces;
    List<NPCBehaviour> questNPCes;

    List<Transform> AddedNpc;

    Transform playerTransform;

    const float MAXR = 150;
    private Color calpha;
    private float x;
    private float y;
    private float playerYaw;

    private Image[] botColor;

    void Start () {
        calpha = new Color(1, 1, 1, 0);
        playerTransform = GameObject.Find("Player").transform;
        pullAnimals = new List<Transform>();
        // Replaces any Images set in the Inspector; the first two found stay outside the dot
        // range.
        radarObjects = GetComponentsInChildren<Image> ();
        questNPCes = FindObjectsOfType<NPCBehaviour>().ToList();
        botColor = new Image[radarObjects.Length];
        for (int i = 2; i < radarObjects.Length; i++)
        {
            botColor[i] = radarObjects[i];
        }
    }

    void Update () {

        playerYaw = playerTransform.rotation.eulerAngles.y;
        transform.rotation = Quaternion.Euler(0, 0, playerYaw);
 
        for (int k = 2; k < botColor.Length; k++)
        {
            botColor[k].color = calpha;
        }

        pullAnimals.Clear();

        npces = BotController.Instance.GetSpawnedObjects();
        
        foreach (NPCBehaviour n in npces)
        {
            if (n != null && n.gameObject.activeSelf)
            {
                pullAnimals.Add(n.gameObject.transform);
            }
        }
        

        // Gone quest NPCs are dropped; spawned creatures are drawn even when none is left.
        if (questNPCes == null)
            return;
        // Unity's overloaded null check removes quest NPCs whose objects were destroyed, so they
        // stop taking dots.
        questNPCes.RemoveAll(nq => nq == null);

        // One dot is needed per entry, so the spawned creatures, quest NPCs and AddedNpc together
        // must not exceed radarObjects.Length minus 2.
        npces.AddRange(questNPCes);
        int dotIndex = 2;
        foreach (NPCBehaviour n in npces) {
            if (n == null)
                continue;

            Vector3 vectorToTarget = n.transform.position - playerTransform.position;
            // 4950 is the squared range, about 70.4 units; e.g. an offset of (50, 0, 50) gives
            // 5000 and is hidden. Inside it, damaging aggressive creatures are red, damaging
            // passive ones yellow, harmless ones green.
            if (vectorToTarget.sqrMagnitude < 4950f)
            {
                if (n.damage > 0)
                {
                    if (n.agressive)
                    {
                        botColor[dotIndex].color = Color.red;
                    }
                    else
                    {
                        botColor[dotIndex].color = Color.yellow;
                    }
                }
                else
                {
                    botColor[dotIndex].color = Color.green;
                }

            }
            else
            {
                botColor[dotIndex].color = calpha;
            }



            playerYaw = playerTransform.rotation.eulerAngles.y;
            // World x and z map straight to the dot's local x and y with no scaling, so a creature
            // 30 units along x sits 30 units from the centre.
            radarObjects[dotIndex].transform.localPosition = new Vector3(vectorToTarget.x, vectorToTarget.z, 0);
            dotIndex++;
        }

        if (AddedNpc != null)
        {
          foreach (Transform n in AddedNpc)
          {
              Vector3 vectorToTarget = n.position - playerTransform.position;
              if ((vectorToTarget).sqrMagnitude < 4950f)
              {
                  botColor[dotIndex].color = Color.green;
              }
              else
              {
                  botColor[dotIndex].color = calpha;
              }
              playerYaw = playerTransform.rotation.eulerAngles.y;
              radarObjects[dotIndex].transform.localPosition = new Vector3(vectorToTarget.x, vectorToTarget.z, 0);
              dotIndex++;
          }
        }
    }

    public void AddToRadar(Transform tObj)
    {
      if(AddedNpc==null)
        AddedNpc = new List<Transform>();
      AddedNpc.Add(tObj);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds each mission's own scene objects and, when the scene starts, keeps only those of the
/// current mission (StaticData.MissionLevel) active. It must sit on an active object, since
/// TaskController finds it with FindObjectOfType.
/// </summary>
public class SetObjActiveOnLevel : MonoBehaviour
{
    [System.Serializable]
    public class MissionObjects
    {
        public int mission;
        public GameObject[] objects;
        /// <summary>
        /// The centre of a Reach mission.
        /// </summary>
        public Transform center;
        /// <summary>
        /// Where a Bring mission's follower must be brought.
        /// </summary>
        public Transform pointTarget;
    }

    public List<MissionObjects> missions = new List<MissionObjects>();
    /// <summary>
    /// Reach missions multiply this by their count to get the zone radius.
    /// </summary>
    public float radius_unit = 10;

    bool applied;

    void Awake()
    {
        Apply();
    }

    /// <summary>
    /// Runs once, from Awake or from the first lookup if MainConroller's Awake comes first, so
    /// SetTask always finds the current mission's objects active.
    /// </summary>
    void Apply()
    {
        if (applied)
        {
            return;
        }
        applied = true;
        StaticData.Init();
        // The others are switched off first, so an object shared with the current mission stays on.
        foreach (var m in missions)
        {
            if (m.mission != StaticData.MissionLevel)
            {
                SetActive(m, false);
            }
        }
        SetActive(GetMission(StaticData.MissionLevel), true);
    }

    void SetActive(MissionObjects m, bool active)
    {
        if (m == null)
        {
            return;
        }
        foreach (var obj in m.objects)
        {
            if (obj != null)
            {
                obj.SetActive(active);
            }
        }
    }

    MissionObjects GetMission(int mission)
    {
        return missions.Find(x => x.mission == mission);
    }

    /// <summary>
    /// The first creature among the current mission's objects that carries key and is still a
    /// quest creature (alive), else null.
    /// </summary>
    public NPCBehaviour FindInMissiongOjectsNPCWithKey(string key)
    {
        Apply();
        var m = GetMission(StaticData.MissionLevel);
        if (m == null)
        {
            return null;
        }
        foreach (var obj in m.objects)
        {
            if (obj == null)
            {
                continue;
            }
            foreach (var npc in obj.transform.GetComponentsInChildren<NPCBehaviour>())
            {
                if (npc.isQuest && System.Array.IndexOf(npc.task_keys, key) >= 0)
                {
                    return npc;
                }
            }
        }
        return null;
    }

    public float GetRadius()
    {
        return radius_unit;
    }

    public Transform GetCenterInReachMission(int mission)
    {
        var m = GetMission(mission);
        return m == null ? null : m.center;
    }

    public Transform GetPointTarget(int mission)
    {
        var m = GetMission(mission);
        return m == null ? null : m.pointTarget;
    }

    /// <summary>
    /// Puts the mission's follower 5 units to the player's right.
    /// </summary>
    public void TeleportFollowNPC()
    {
        var follower = TaskController.Instance.FollowNPC;
        if (follower == null)
        {
            return;
        }
        var player = PlayerController.Instance.transform;
        follower.transform.position = player.position + player.right * 5;
    }
}

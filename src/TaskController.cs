/*
 * Drives the active mission. SetTask copies a template from tasks into current_task, shows its
 * text, and picks a target point and radius from the task's action. When the task needs a zone,
 * this object's SphereCollider trigger is sized to that radius and kept on the target. Progress
 * comes from the bot death and eat handlers hooked in Init, from ItemEated and from trigger
 * entries. Each counted event lowers a key's remaining count and calls Progress. Progress and the
 * trigger handler end the quest singletons and raise OnComplete. Init must run before bots die,
 * and a task must be set before Update runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class TaskController : MonoBehaviour
{
    /// <summary>
    /// Working copy of the active task, read by every handler and by Update without a null check.
    /// </summary>
    public Task current_task = null;
    /// <summary>
    /// Task templates indexed by ID; ParseMissions puts a Survive task at index 0, and SetTask
    /// treats ID 0 as that survival task.
    /// </summary>
    public List<Task> tasks;
    public PopupInfo popup;
    /// <summary>
    /// Every completion path checks this for null first, so with no subscriber a finished task does
    /// nothing, not even ending quests.
    /// </summary>
    public event Action OnComplete;
    public MissionBox task_box;
    public Transform arrow;
    /// <summary>
    /// Finds the first TaskController in the scene on first use and caches it in instance; while
    /// none exists, each access searches again.
    /// </summary>
    public static TaskController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TaskController>();
            }
            return instance;
        }
    }
    public MissionaPoints MP;
    public bool pointAtFoundNPC = true;
    public bool battleFighterDied = false;
    Vector3 tmpVect3;
    /// <summary>
    /// Sum of the key counts when the task was set, kept as the denominator because current_task's
    /// counts shrink.
    /// </summary>
    int total_req;
    /// <summary>
    /// True while the Player collider is inside this trigger; it hides the arrow and gates
    /// ItemEated and CheckForReach.
    /// </summary>
    bool correct_zone;
    public MissionParseKeyValuePairs MPKVP;
    public InputField lvlFiled;
    public SetObjActiveOnLevel SOAL;
    public GameObject FollowNPC;
    public bool freeMission;

    /// <summary>
    /// Calls EndQuest on each quest singleton that currently has an instance and skips absent ones,
    /// so it works whatever quest kinds the scene holds.
    /// </summary>
    public void EndAllQuests()
    {
        if (RandomObjectsToReach.Instance != null)
        {
            RandomObjectsToReach.Instance.EndQuest();
        }

        if (RandomObjectsToKill.Instance != null)
        {
            RandomObjectsToKill.Instance.EndQuest();
        }

        if (KillEnemyByTag.Instance != null)
        {
            KillEnemyByTag.Instance.EndQuest();
        }

        if (RandomObjectsToShow.Instance != null)
        {
            RandomObjectsToShow.Instance.EndQuest();    
        }

        if (RandomUnitInRandomPlace.Instance != null)
        {
            RandomUnitInRandomPlace.Instance.EndQuest();
        }

        if (NPCBattle1.Instance != null)
        {
            NPCBattle1.Instance.EndQuest();
        }
    }

    /// <summary>
    /// Forces completion whatever counts remain, with the same steps Progress takes at zero; at
    /// mission level 0 the quest givers are reactivated after OnComplete.
    /// </summary>
    public void CompleteMission()
    {
        if (OnComplete != null)
        {
            EndAllQuests();
            OnComplete();

            if (StaticData.MissionLevel == 0)
            {
                QuestGiversControll.Instance.ActiviteQuestGivers();
            }
        }
    }
    /// <summary>
    /// Subscribes handlers with += and never removes them, so each call adds another pair and one
    /// death would then count once per pair; call it once. The handlers read current_task without a
    /// null check, so SetTask must run before any bot dies or is eaten.
    /// </summary>
    public void Init()
    {
        pointAtFoundNPC = true;
        battleFighterDied = false;
        BotController.Instance.OnDeath += (obj) =>
      {

          if (current_task.action_req == TaskAction.Kill || current_task.action_req == TaskAction.Save)
          {
              // Intersect keeps the order of the task's keys, so the count lowered is that of the
              // first task key the dead bot carries; e.g. task keys A,B and bot keys B,A lower A
              // only.
              var keys_in_task = current_task.task_keys_values.Select(x=>x.task_key).Intersect(obj.task_keys).ToArray();
              var key_value = keys_in_task.Length == 0 ? null : current_task.task_keys_values.First(x => x.task_key == keys_in_task[0]);
              // Deaths after a key's count reaches zero are ignored, so counts never go negative.
              if (key_value != null && key_value.value > 0)
              {
                  if (current_task.ZoneReq || !current_task.ZoneReq)
                  {
                      key_value.value--;
                      Progress();
                      // While this key still has count left, the target moves on to another NPC
                      // carrying the same key.
                      if (key_value.value != 0)
                      {
                          if (current_task.action_req == TaskAction.Kill)
                          {
                              var npc = MainConroller.Instance.spawn_controller.FindWithKey(key_value.task_key, true);
                              if (npc)
                              {
                                  // Only at mission level 0 does the target point follow the found
                                  // NPC.
                                  if (StaticData.MissionLevel == 0)
                                  {
                                      Current_task.point = npc.transform;
                                  }
                                  else
                                  {
                                      Current_task.point = current_task.point;
                                  }
                                  
                                  npc.DotReturnPullWhileNotEated = true;
                              }
                          }
                          else if(current_task.action_req == TaskAction.Save)
                          {
                              // Save tasks look for the NPC among SOAL's mission objects rather
                              // than through the spawn controller, so SOAL must have been found in
                              // Init.
                              var npc = MainConroller.Instance.task_controller.SOAL.FindInMissiongOjectsNPCWithKey(key_value.task_key);
                              if (npc)
                              {
                                  Current_task.point = npc.transform;
                              }
                          }     
                      }
                  }
              }
          }
      };

        BotController.Instance.OnEated += (obj) =>
        {
            if (current_task.action_req == TaskAction.Eat)
            {
                // Takes the first task pair whose key the eaten bot carries; a bot that matches no
                // key is ignored.
                var key_value = current_task.task_keys_values.FirstOrDefault(x => obj.task_keys.Contains(x.task_key));
                if (key_value != null && key_value.value > 0)
                {
                    if (current_task.ZoneReq || !current_task.ZoneReq)
                    {                        
                        // The eaten NPC gets DotReturnPullWhileNotEated cleared and its Rigidbody
                        // set kinematic, so physics forces stop moving it; a Rigidbody must be
                        // present.
                        var npc = obj.GetComponent<NPCBehaviour>();
                        if (npc)
                        {
                            npc.DotReturnPullWhileNotEated = false ;
                            npc.GetComponent<Rigidbody>().isKinematic= true;
                            
                        }

                        key_value.value--;
                        Progress();
                        if (key_value.value != 0)
                        {
                            var npc_t = MainConroller.Instance.spawn_controller.FindWithKey(key_value.task_key, true);
                            if (npc_t)
                            {
                                Current_task.point = npc_t.transform;
                                npc_t.DotReturnPullWhileNotEated = true;
                            }
                        }
                    }
                }
            }            
        };
        // SOAL is found here, and SetTask's Reach radius and Save lookup use it, so Init must come
        // before SetTask.
        SOAL = UnityEngine.Object.FindObjectOfType<SetObjActiveOnLevel>();
    }

    /// <summary>
    /// Counts eaten food for Eat tasks; unlike the bot handler, a zoned task counts only while the
    /// player is inside the zone.
    /// </summary>
    public void ItemEated(Food obj)
    {
        if (current_task.action_req == TaskAction.Eat)
        {
            var key_value = current_task.task_keys_values.FirstOrDefault(x => obj.task_keys.Contains(x.task_key));
            if (key_value != null && key_value.value > 0)
            {
                // && binds tighter than ||, so this reads: zone required and player inside, or no
                // zone required.
                if (current_task.ZoneReq && correct_zone || !current_task.ZoneReq)
                {
                    key_value.value--;
                    Progress();
                }
            }
        }
    }

    /// <summary>
    /// ID indexes tasks, so it must be in range. Copy() copies the pair objects, so counting down
    /// leaves the template entries in tasks as they were.
    /// </summary>
    public void SetTask(int ID)
    {
        current_task = tasks[ID].Copy();
        // Snapshot of the starting total so Progress can show done against total; e.g. with 10
        // required and 3 counted, the box shows 3 of 10.
        total_req = current_task.TotalReq;
        task_box.SetText(current_task.description);
        popup.Show(current_task.description);
        // ID 0 is survival: the arrow is hidden, the text becomes Survive, and no point, radius or
        // zone is set up.
        if (ID == 0)
        {
            arrow.gameObject.SetActive(false);
            task_box.SetText("Survive");
            return;
        }
        else
        {
            arrow.gameObject.SetActive(true);
            // Reach and Bring show no counter. Other actions show 0 of total at once, and one with
            // no counted keys has a sum of zero, so Progress completes it immediately.
            if (current_task.action_req == TaskAction.Reach || current_task.action_req == TaskAction.Bring)
            {
                task_box.HideProgress();
            }
            else
            {
                Progress();
            }
        }

        if (current_task.point != null)
        {
            // A WatchBattle point is a template that stays inactive; the lines below clone it and
            // activate only the clone.
            if (current_task.action_req != TaskAction.WatchBattle)
            {
                current_task.point.gameObject.SetActive(true);
            }
        }

        if (current_task.action_req == TaskAction.WatchBattle)
        {
            // Assigning point here changes only current_task's field, so the template in tasks
            // still refers to the original object.
            current_task.point = Instantiate(current_task.point.gameObject, current_task.point.position, current_task.point.rotation).transform;
            current_task.point.gameObject.SetActive(true);    
        }

        if (current_task.action_req == TaskAction.WatchBattle)
        {
            // The target becomes the NPCBattle inside the clone; the clone must contain one or
            // this throws.
            current_task.point = current_task.point.GetComponentInChildren<NPCBattle>().transform;
        }

        // Only the first key pair places the target; later pairs are reached through the death and
        // eat handlers.
        var task_kv = current_task.task_keys_values.Count ==0? null : current_task.task_keys_values[0];

        if (task_kv != null)
        {
            if (current_task.action_req == TaskAction.Eat || current_task.action_req == TaskAction.Kill)
            {
                var npc = MainConroller.Instance.spawn_controller.FindWithKey(task_kv.task_key, true);
                if (npc)
                {
                    // At level 0 the target moves to the NPC only while pointAtFoundNPC is true;
                    // at levels 1 and 7 it always does, and the NPC's InteractableTrigger radius
                    // becomes the zone radius.
                    if (StaticData.MissionLevel == 0 && pointAtFoundNPC)
                    {
                        Current_task.point = npc.transform;
                        Current_task.radius = npc.InteractableTrigger.radius;
                    }
                    if(StaticData.MissionLevel == 1 || StaticData.MissionLevel == 7)
                    {
                        Current_task.point = npc.transform;
                        Current_task.radius = npc.InteractableTrigger.radius;
                    }
                    Current_task.point = current_task.point;
                    Current_task.radius = current_task.radius;
                    
                    npc.DotReturnPullWhileNotEated = true;
                }
            }
            if(current_task.action_req == TaskAction.Save)
            {
                var npc = MainConroller.Instance.task_controller.SOAL.FindInMissiongOjectsNPCWithKey(task_kv.task_key);
                if (npc)
                {
                    Current_task.point = npc.transform;
                    // Save tasks use a fixed zone radius of 5 around the found NPC.
                    Current_task.radius = 5;
                }
            }
            if (current_task.action_req == TaskAction.Reach)
            {
                // Task 2 uses a fixed 50; other Reach tasks scale SOAL.GetRadius() by the pair's
                // value, e.g. value 3 with radius 10 gives 30.
                if (ID == 2)
                    Current_task.radius = 50;
                else
                    Current_task.radius = task_kv.value * SOAL.GetRadius();
            }
            if(current_task.action_req == TaskAction.Bring)
            {
               // Bring tasks use a fixed zone radius of 20.
               Current_task.radius = 20;
            }
        }
        // Sets the task 2 radius again for the case with no key pair, where the block above is
        // skipped.
        if (current_task.action_req == TaskAction.Reach && ID==2)
            Current_task.radius = 50;
        // A zone needs a point and a positive radius. The trigger collider takes the radius, this
        // object moves to the target, and the coroutine keeps it there.
        if (current_task.ZoneReq)
        {
            GetComponent<SphereCollider>().radius = current_task.radius;
            transform.position = current_task.point.position;
            StartCoroutine("cr_FollowDestination");
            arrow.gameObject.SetActive(true);
        }
        // When a start point is set, the player is moved and turned to match it.
        if(current_task.startPoint!=null)
        {
            var player = MainConroller.Instance.player.transform;
            player.position = current_task.startPoint.position;
            player.rotation = current_task.startPoint.rotation;
        }
        MainConroller.Instance.popup.Show(current_task.description);

    }


    public Task Current_task
    {
        get
        {
            return current_task;
        }
    }
    /// <summary>
    /// Once a second, moves this object onto the target while any count remains and refreshes the
    /// arrow; the loop never ends on its own.
    /// </summary>
    IEnumerator cr_FollowDestination()
    {
        var wfs = new WaitForSeconds(1);

        while (true)
        {
            if (current_task != null && current_task.TotalReq != 0)
            {
                transform.position = current_task.point.position;
            }
            arrow.gameObject.SetActive(current_task.ZoneReq && !correct_zone);
            yield return wfs;
        }
    }

    void Update()
    {
        // Without a zone there is nothing to point at, so the arrow stays hidden.
        if (!current_task.ZoneReq)
        {
            arrow.gameObject.SetActive(false);
            return;
        }
        arrow.LookAt(current_task.point);
        // LookAt resets the arrow's rotation each frame, so the 90 degree tilt about x is added
        // again after it.
        tmpVect3 = arrow.eulerAngles;
        tmpVect3.x += 90;
        arrow.eulerAngles = tmpVect3;
        this.transform.position = current_task.point.position;

        arrow.gameObject.SetActive(current_task.ZoneReq && !correct_zone);
    }
    /// <summary>
    /// Editor helper that puts the player 2 × radius + capsule height along world z from the
    /// target, facing it; e.g. radius 20 and height 2 give 42 units. For Bring tasks the follower
    /// is moved too.
    /// </summary>
    [ContextMenu("TelepotFromMissionTarget")]
    public void TelepotFromMissionTarget()
    {
        if (Current_task.point == null) return;
        Vector3 vect3 = Vector3.zero ;
        vect3.z = 2 * Current_task.radius + PlayerController.Instance.GetComponent<CapsuleCollider>().height;
        PlayerController.Instance.transform.position = Current_task.point.position + vect3;
        PlayerController.Instance.transform.LookAt(Current_task.point);
        if(current_task.action_req == TaskAction.Bring)
        {
            SOAL.TeleportFollowNPC();
        }
    }

    /// <summary>
    /// Player entry marks the zone as reached and completes Reach tasks. Entry by any other
    /// collider can complete a Take task when this object sits on the start point, or a Bring task
    /// when that collider is the follower.
    /// </summary>
    void OnTriggerEnter(Collider trigger)
    {
        if(trigger.tag == "Player")
        {
            correct_zone = true;
            if (current_task.action_req == TaskAction.Reach)
            {
                if (OnComplete != null)
                {
                    EndAllQuests();
                    OnComplete();

                    if (StaticData.MissionLevel == 0)
                    {
                        QuestGiversControll.Instance.ActiviteQuestGivers();
                    }
                }
            }


        }
        else
        {
            if (current_task.action_req == TaskAction.Take)
            {
                if (TaskPointMathes)
                {
                    if (OnComplete != null)
                    {
                        EndAllQuests();
                        OnComplete();

                        if (StaticData.MissionLevel == 0)
                        {
                            QuestGiversControll.Instance.ActiviteQuestGivers();
                        }
                    }
                }
            }
            else if (current_task.action_req == TaskAction.Bring && trigger.gameObject == FollowNPC)
            {
                // Let go first, so another collider of the follower cannot complete it again.
                FollowNPC = null;
                CompleteMission();
            }
        }
    }

    /// <summary>
    /// True when this object's position matches startPoint on each axis within
    /// Mathf.Approximately's tolerance; startPoint must be set.
    /// </summary>
    bool TaskPointMathes
    {
        get
        {
            return Mathf.Approximately(current_task.startPoint.position.x, transform.position.x) && Mathf.Approximately(current_task.startPoint.position.y, transform.position.y) && Mathf.Approximately(current_task.startPoint.position.z, transform.position.z);
        }
    }

    /// <summary>
    /// When the player is already inside a Reach task's zone, this raises OnComplete only, without
    /// ending quests or reactivating quest givers.
    /// </summary>
    public void CheckForReach()
    {
        if (correct_zone && current_task.action_req == TaskAction.Reach && OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Only the Player leaving clears the flag; other colliders leaving do not.
    /// </summary>
    void OnTriggerExit(Collider trigger)
    {
        if (trigger.tag == "Player")
        {
            correct_zone = false;
        }
    }

    /// <summary>
    /// Shows completed against the starting total and completes the task when the remaining sum is
    /// zero; e.g. a total of 10 with 4 left shows 6 of 10.
    /// </summary>
    void Progress()
    {
        var sum = current_task.TotalReq;
        task_box.SetProgress(total_req - sum, total_req);
        if (sum == 0 && OnComplete != null)
        {
            EndAllQuests();
            OnComplete();

            if (StaticData.MissionLevel == 0)
            {
                QuestGiversControll.Instance.ActiviteQuestGivers();
            }
        }
    }

    #region editor
    /// <summary>
    /// Editor helper giving cumulative rewards in list order: task 0 gets 0, tasks 1 to 5 add 100
    /// each and later tasks add 50 each, so task 5 gets 500 and task 7 gets 600.
    /// </summary>
    [ContextMenu("SetReward")]
    public void SetReward()
    {
        int i = 0;
        foreach (Task t in tasks)
        {
            if (i == 0)
            {
                t.reward = 0;
            }
            else if (i <= 5)
            {
                t.reward = 100 + tasks[i - 1].reward;
            }
            else
            {
                t.reward = 50 + tasks[i - 1].reward;
            }
            i++;
        }
    }


    public void setPointAtFoundNPC(bool value)
    {
        pointAtFoundNPC = value;
    }

    /// <summary>
    /// Mission list text with one task per line, read by ParseMissions and ParseDescriptions.
    /// </summary>
    public TextAsset Mission;

    /// <summary>
    /// Rebuilds tasks from Mission: a Survive task at index 0, then one task per non-empty line
    /// split on commas. The first field names a TaskAction, and Enum.Parse throws on an unknown
    /// name. The digits in the third field pick a point from MP, and the letters and digits in the
    /// second field become the pair's key and count.
    /// </summary>
    [ContextMenu("ParseMissions")]
    public void ParseMissions()
    {
        if(Mission == null)
        {
            return;
        }
        var str = Mission.text;
        var lines = str.Split('\n');

        tasks = new List<Task>();
        tasks.Add(new Task("[0] Survive!", TaskAction.Kill , null, null));
        int i = 1;
        foreach (var line in lines)
        {
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }
            var parts = line.Split(',');// 2,1,1,Eated
            // Descriptions are numbered from 1 because index 0 is the Survive task.
            var description = string.Format("[{0}] {1} {2} {3}", i,  parts[0], parts[1], parts[2]);
            var act_str = parts[0];
            var act = (TaskAction) Enum.Parse(typeof(TaskAction), act_str);
            var target_str = Regex.Match(parts[2], "[0-9]+").Value;
            Transform point = MP[target_str];

            // The second line of the file uses the UnderWaterPoint object instead of an MP point.
            if (Array.IndexOf(lines,line) + 1 == 2)
            {
                point = GameObject.Find("UnderWaterPoint").transform;
            }
            target_str = Regex.Match(parts[1], "[A-Z,a-z]+").Value;                           //Jelly
            if (target_str != string.Empty)
            {
                target_str.Remove(0, 2);
            }
            // E.g. a second field of 7Abc gives the key Abc and the count 7.
            string target_count = Regex.Match(parts[1], "[0-9]+").Value;          //10
            int target_count2 = 0;
            int.TryParse(target_count, out target_count2);
            Task.TaskKeyValuePair TKVP = null;
            // A count of zero, or no digits at all, leaves the task without a key pair, so its
            // TotalReq is 0.
            if (target_count2 != 0)
            {
                TKVP = new Task.TaskKeyValuePair(target_str, target_count2);
            }
            var t = new Task(description, act, point, TKVP);
            tasks.Add(t);
            i++;
        }
    }

    /// <summary>
    /// Copies each non-blank line into the description of the task one index further on; tasks must
    /// already hold one more entry than there are lines.
    /// </summary>
    [ContextMenu("ParseDescriptions")]
    public void ParseDescriptions()
    {
        if (Mission == null)
        {
            return;
        }
        var str = Mission.text;
        // Blank lines are skipped and task 0 is Survive, as in ParseMissions.
        var lines = str.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (var line in lines)
        {
            var index = lines.IndexOf(line);
            tasks[index + 1].description = line;
        }
    }

    /// <summary>
    /// Editor helper that asks SOAL for each Reach task's point by its index in tasks.
    /// </summary>
    [ContextMenu("SetCenterInReachMissions")]
    public void SetCenterInReachMissions()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            var tsk = tasks[i];
            if (tsk.action_req == TaskAction.Reach)
            {
                tsk.point = SOAL.GetCenterInReachMission(i);
            }
        }
    }

    /// <summary>
    /// Does the same for Bring tasks, taking their target point from SOAL.
    /// </summary>
    [ContextMenu("SetPointTarget")]
    public void SetPointTarget()
    {
        for(int i = 0; i < tasks.Count; i++)
        {
            var tsk = tasks[i];
            if (tsk.action_req == TaskAction.Bring)
            {
                tsk.point = SOAL.GetPointTarget(i);
            }
        }
    }
    #endregion

    /// <summary>
    /// Cache behind Instance.
    /// </summary>
    static TaskController instance;
}

/// <summary>
/// Serializable so Unity saves the task list with the controller and shows it in the Inspector.
/// </summary>
[System.Serializable]
public class Task
{
    public string description;
    public TaskAction action_req;
    /// <summary>
    /// Remaining count per target key; TotalReq sums them and the handlers lower them.
    /// </summary>
    public List<TaskKeyValuePair> task_keys_values;
    public Transform point;
    public float radius;
    /// <summary>
    /// Where the player is placed when the task starts; TaskPointMathes also compares this object's
    /// position with it.
    /// </summary>
    public Transform startPoint;
    public int reward;

    [System.Serializable]
    public class TaskKeyValuePair
    {
        public string task_key;
        public int value;

        public TaskKeyValuePair()
        {
            task_key = string.Empty;
            value = 0;
        }

        public TaskKeyValuePair(TaskKeyValuePair other)
        {
            this.task_key = other.task_key;
            this.value = other.value;
        }

        public TaskKeyValuePair(string Tkey, int Tvalue)
        {
            task_key = Tkey;
            value = Tvalue;
        }
    }

    /// <summary>
    /// Defaults to an Eat task with an empty key list, no point and zero radius, so ZoneReq is
    /// false.
    /// </summary>
    public Task()
    {
        task_keys_values = new List<TaskKeyValuePair>();
        action_req = TaskAction.Eat;
        radius = 0;
        point = null;
        description = string.Empty;
        reward = 0;
    }
    /// <summary>
    /// Creates the list here because the field has no initialiser. A null pair leaves the list
    /// empty, and radius stays 0, so ZoneReq is false until a radius is assigned.
    /// </summary>
    public Task(string newDescription, TaskAction newAction_req, Transform newPoint, TaskKeyValuePair TaskKVP)
    {
        description = newDescription;
        action_req = newAction_req;
        point = newPoint;
        if (task_keys_values == null)
        {
            task_keys_values = new List<TaskKeyValuePair>();
        }
        if (TaskKVP != null)
        {
            task_keys_values.Add(TaskKVP);    
        }
        
    }
    
    /// <summary>
    /// A zone exists only with a target point and a positive radius.
    /// </summary>
    public bool ZoneReq
    {
        get
        {
            return (point != null && radius > 0);
        }
    }

    /// <summary>
    /// Makes a new list of copies of the original's TaskKeyValuePair objects.
    /// </summary>
    public Task Copy()
    {
        var newTask_k_v = this.task_keys_values.Select(x => new TaskKeyValuePair(x)).ToList();
        // point and startPoint are shared Transform references, but assigning a new point on the
        // copy leaves the original's field unchanged.
        return new Task() { task_keys_values = newTask_k_v, action_req = action_req, radius = radius, point = point, startPoint = startPoint, description = this.description, reward = reward};
    }

    /// <summary>
    /// Sum of the remaining counts, or 0 when the list is missing; e.g. pairs of 3 and 2 give 5.
    /// </summary>
    public int TotalReq
    {
        get
        {
            return task_keys_values == null ? 0 : task_keys_values.Sum(x => x.value);
        }
    }
}

/*
 * Drives the player creature. Update reads the joystick and turns the body, while FixedUpdate
 * moves it underwater and picks a swim animation trigger. Coroutines started by Init drain or
 * refill energy and hunger. Objects reported in range by the searcher collect in linked_ojects,
 * which Attack, Eat and AddAlly read to choose a target, and which decides whether the eat and
 * ally buttons show. Every health, energy and hunger change goes through a PlayerStats instance
 * whose change event updates the three indicators. Init must run before the first Update or
 * FixedUpdate, since trans and stats are only set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Filled by the Instance getter on first use and overwritten by Init.
    /// </summary>
    private static PlayerController instance;

    [Header("Motion")]
    public float base_speed;
    public float back_speed;
    public float rotation_speed;
    public float jump_speed;
    public float jump_time;
    public float maxVelocityChange;
    /// <summary>
    /// Height of the water surface: Motion caps the player's y at this value and stops upward
    /// movement there, and AboveWater, OnSurface and Jump all measure against it.
    /// </summary>
    public float water_level;

    [Header("Aux Objects")]
    public Transform jump_target;
    public TransformCurves jump_curves;
    public InterractableSercher inter_serch;
    public Camera camera;
    public Animator anim;
    public DamagePopup damage_popup;
    public StatisticBox statBox;
    public Transform playerNoseTip;

    [Header("UI")]
    public Image btn_eat_image;
    public Image btn_ally_image;
    public Indicator hp_indicator;
    public Indicator enrg_indicator;
    public Indicator hunger_indicator;
    public CD_Button jump_button;
    public CD_Button attack_button;
    public CD_Button dash_button;
    public Sprite drink_spr;
    public Sprite eat_spr;
    public Sprite ally_spr;
    public Sprite baby_spr;
    public HeigthSlider heigth_slider;

    [Header("Abilites")]
    public float jump_cd;
    public float attack_cd;
    public float dash_cd;

    public int attack_energy_price;
    public int jump_energy_price;

    [Header("Sounds")]
    public AudioSource step_snd;
    public AudioClip attack_snd;
    public AudioClip eat_snd;
    public AudioClip drink_snd;

    [Header("Stats")]
	public float normal_energy_consume_time = 1;
    public float energy_refill_time = 0.1f;
    public float hunger_consume_time = 2;
    public float water_consume_time = 5;
    public int out_of_food_damage = 5;
    public float damage = 5;

    public float ally_info_popup_delay = 15;
    /// <summary>
    /// Cleared while cr_AllyPopupInfoTimer runs, so the level-gate popup shows at most once per
    /// ally_info_popup_delay seconds.
    /// </summary>
    bool ally_info_popup_enable = true;

    public int dash_energy_price = 20;
    /// <summary>
    /// Scales forward speed only; cr_DashCD raises it for dash_cd seconds and then puts the old
    /// value back.
    /// </summary>
    public float speed_multipler = 1;

    Vector2 joystic_value;
    /// <summary>
    /// Signed speed set on each physics step by Motion; zero means standing still, which mutes the
    /// step sound and makes the energy loop refill instead of drain.
    /// </summary>
    float motion_speed;
    Transform trans;
    /// <summary>
    /// True while cr_Jump animates the body, and Motion does nothing meanwhile; it stays true after
    /// a jump that ends above water.
    /// </summary>
    bool jumping;
    Rigidbody rb;

    /// <summary>
    /// Interactables currently in range, kept in order of arrival with no duplicates; Attack takes
    /// the last enemy, while Eat and AddAlly take the first food or ally.
    /// </summary>
    List<IInterractable> linked_ojects = new List<IInterractable>();
    Dictionary<StatType,Indicator> indicators = new Dictionary<StatType, Indicator>();

    PlayerStats stats;
    public event Action<NPCBehaviour> OnAttackEnemy;

    public static PlayerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }
            return instance;
        }
    }

    public event Action Dead;
    public event Action Eating;
    public event Action MakingBaby;

    public void Init()
    {
        instance = this;

        // Example: PlayerLevel 10 gives damage 10, and an energy level of 4 gives base_speed 25 +
        // 25*4*0.03 = 28 and back_speed 5 + 5*4*0.5 = 15.
        damage = 5 + StaticData.PlayerLevel * 0.5f;
        base_speed = 25+25*StaticData.StatLevels[StatType.energy]*0.03f;
        back_speed = 5+5*StaticData.StatLevels[StatType.energy]*0.5f;
        trans = transform;
        rb = GetComponent<Rigidbody>();
        // New collections on every Init, so objects linked before a repeated Init are forgotten.
        linked_ojects = new List<IInterractable>();
        indicators = new Dictionary<StatType, Indicator>();
        indicators.Add(StatType.health, hp_indicator);
        indicators.Add(StatType.energy, enrg_indicator);
        indicators.Add(StatType.hunger, hunger_indicator);

        // Each stat starts full, at the maximum StaticData gives for it.
        stats = new PlayerStats(
            StaticData.GetStatValue(StatType.health),
            StaticData.GetStatValue(StatType.energy),
            StaticData.GetStatValue(StatType.hunger));

        // Subscribed before anything changes a stat, so every change reaches the indicators.
        stats.OnValueChanged += UpdateIndicator;
        inter_serch.Init(Interractable_Enter, Interractable_Exit);

        // Both loops run for the life of this component and are started by name, so the same
        // strings can stop them.
        StartCoroutine("cr_EnergyConsume");
        StartCoroutine("cr_HungerConsume");

        jump_button.Init(jump_cd);
        attack_button.Init(attack_cd);
        dash_button.Init(dash_cd);

        // When any spawned NPC with an eatable corpse dies, EatableFound checks it again; the eat
        // button only appears if that corpse is already in range and is a Food that can be eaten.
        MainConroller.Instance.spawn_controller.OnDeath +=
            (NPCBehaviour obj) =>
            {
                if (obj.eatable_corpse)
                {
                    EatableFound(obj);
                }
            };
    }
    /// <summary>
    /// Shows the eat button for a Food in range that can be eaten, with the eat sprite for solid
    /// food and the drink sprite for the water types.
    /// </summary>
    void EatableFound(IInterractable sender)
    {
        if (!linked_ojects.Contains(sender)) return;
        if (!(sender is Food)) return;
        if (!(sender as Food).enable_to_eat) return;

        FoodType type = (sender as Food).TypeOfFood;
        btn_eat_image.sprite = type == FoodType.FoodEndless ||
            type == FoodType.FoodSingle?
            eat_spr : drink_spr;
        btn_eat_image.gameObject.SetActive(true);
    }

    public Vector3 position { get { return trans.position; } }

    public PlayerStats Stats { get { return stats; } }

    public void Dash()
    {
        // No energy check here: the stats setter floors energy at 0, and cr_EnergyConsume keeps
        // dash_button non-interactable while energy is below dash_energy_price.
        stats[StatType.energy] -= dash_energy_price;
        StartCoroutine("cr_DashCD");
    }
    /// <summary>
    /// Saves and restores both the multiplier and the animator speed.
    /// </summary>
    IEnumerator cr_DashCD()
    {
        float tmp_speed_mul = speed_multipler;
        // The multiplier is the energy stat level held between 2 and 5: level 1 gives 2, level 3
        // gives 3, and level 8 gives 5.
        speed_multipler = Mathf.Clamp(StaticData.StatLevels[StatType.energy], 2, 5);
        float speedAnim = anim.speed;
        anim.speed *= speed_multipler;
        yield return new WaitForSeconds(dash_cd);

        speed_multipler = tmp_speed_mul;
        anim.speed = speedAnim;
    }
    public void Jump()
    {
        // A jump starts only within 2.5 units below the surface and not above it; with water_level
        // 0, that means y from -2.5 up to 0.
        if (position.y>= water_level - 2.5f&&!AboveWater)
        {
            Sounder.Instance.Play(drink_snd.name);
            StartCoroutine("cr_Jump");
        }
    }
    IEnumerator cr_Jump()
    {
        // Energy is paid as the coroutine starts, however the jump ends.
        stats[StatType.energy] -= jump_energy_price;
        jumping = true;
        float t = 0;
        Vector3 start_rotation = trans.eulerAngles;
        while (t<jump_curves.Time)
        {
            yield return null;
            t += Time.deltaTime;

            // The curve's position at normalized time 0..1 is used as a local-space velocity, so
            // it is scaled by frame time and applied along the body's axes; the rotation is an
            // offset from the starting angles.
            trans.Translate(jump_curves.GetPosition(t / jump_curves.Time) * Time.deltaTime);
            trans.eulerAngles = start_rotation + jump_curves.GetRotation(t / jump_curves.Time);
        }
        // Resets the angles so that any offset left at the curve's end does not persist.
        trans.eulerAngles = start_rotation;
        // Motion never lifts the body above water_level, so only the jump's translation can end up
        // here; jumping then stays true, which freezes Motion, and Death follows two seconds
        // later.
        if (AboveWater)
        {
            Invoke("Death", 2);
        }
        else
        {
            jumping = false;
        }
    }

    public void Attack()
    {
        // FindLast picks the enemy that entered range most recently; the cast gives null if no
        // enemy is linked.
        NPCBehaviour nearestEnemy = 
            linked_ojects.FindLast(x => x.interractale_type == InterractableType.Enemy)
            as NPCBehaviour;
        // Energy, the animation and the sound are spent even when no enemy is hit.
        stats[StatType.energy] -= attack_energy_price;
        anim.SetTrigger("Attack");
        Sounder.Instance.Play(attack_snd.name);
        if (nearestEnemy == null) return;
        float dmg = damage;
        // From player level 21, about one attack in five deals double damage: damage 15 becomes 30
        // when Random.value is below 0.2.
        if (StaticData.PlayerLevel>=21)
        {
            dmg*=UnityEngine.Random.value<0.2f?2:1;
        }
        nearestEnemy.TakeDamage(dmg);
        if (OnAttackEnemy != null)
        {
            OnAttackEnemy(nearestEnemy);
        }
    }
    public void Eat()
    {
        // The first food in the list, the one linked earliest, is consumed, and each of its values
        // is added to the stats clamped to that stat's maximum.
        IInterractable[] objectsToEat =
            linked_ojects.Where(x => x.interractale_type == InterractableType.Food).ToArray();
        if (objectsToEat == null || objectsToEat.Length == 0) return;
        var nearestObj = objectsToEat[0] as Food;
        foreach (var value in nearestObj.values)
        {
            stats.AddValue(value.type, value.value);
        }
        switch (nearestObj.TypeOfFood)
        {
            case FoodType.WaterSingle:
                // Single-use water is used up and leaves the list, as single-use food does.
                nearestObj.Eated();
                linked_ojects.Remove(nearestObj);
                Sounder.Instance.Play(drink_snd.name);
                break;
            case FoodType.WaterEndless:
                Sounder.Instance.Play(drink_snd.name);
                break;
            case FoodType.FoodSingle:
                nearestObj.Eated();
                linked_ojects.Remove(nearestObj);
                Sounder.Instance.Play(eat_snd.name);
                if (Eating != null)
                {
                    Eating();
                }
                break;
            case FoodType.FoodEndless:
                Sounder.Instance.Play(eat_snd.name);
                if (Eating != null)
                {
                    Eating();
                }
                break;
            default:
                break;
        }
        anim.SetTrigger("Eat");
        // The button stays visible while any food is still in range, an endless source included.
        btn_eat_image.gameObject.SetActive(linked_ojects.Any(x => x.interractale_type == InterractableType.Food));
    }
    /// <summary>
    /// Decides what the ally button offers for an ally entering range: recruiting a wild ally,
    /// breeding with a herd member, or nothing for a child-flagged herd member. When the level gate
    /// in StaticData.ally_info blocks the action, a popup names the required level instead.
    /// </summary>
    void AllyFound(Ally ally)
    {
        if (ally.ally && ally.child_flag) return;
        if (!ally.ally)
        {
            if (StaticData.ally_info.AllyAllowed)
            {
                btn_ally_image.sprite = ally_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to get a new ally", 
                        StaticData.ally_info.NextAllyLevel));
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }
        }
        else
        {
            if (StaticData.ally_info.ChildAllowed)
            {
                btn_ally_image.sprite = baby_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to breed",
                        StaticData.ally_info.NextChildLevel));
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }
        }
    }
    public void AddAlly()
    {
        // Enumerable.First throws when no ally is linked, so this needs an ally in range; the ally
        // linked earliest is the one used.
        Ally ally = linked_ojects.First(x => x.interractale_type == InterractableType.Ally) as Ally;
        
        // A wild ally joins the herd, while a herd member breeds instead; each branch raises its
        // own counter.
        if (!ally.ally)
        {
            ally.AddToHerd();
            StaticData.ally_info.AllyCount++;
            statBox.AddToHerd();
        }
        else
        {
            MakeBaby(ally);
            StaticData.ally_info.ChildCount++;
            // MakeBaby already showed the count from before this breeding; this shows the new one.
            statBox.AddToBreed();
        }
        btn_ally_image.gameObject.SetActive(false);
    }
    /// <summary>
    /// Flags the parent as a child as well, so AllyFound ignores it from then on. The child spawns
    /// 5 units to the player's world right, at half the prefab's scale and under the parent's own
    /// parent, and is already in the herd and flagged.
    /// </summary>
    public Ally MakeBaby(Ally ally)
    {
        ally.child_flag = true;
        GameObject new_ally = Instantiate(ally.prefab);
        new_ally.transform.position = position + Vector3.right * 5;
        new_ally.transform.SetParent(ally.transform.parent);
        new_ally.transform.localScale = new_ally.transform.localScale * 0.5f;
        new_ally.name = "Child";
        Ally new_a_script = new_ally.GetComponent<Ally>();
        new_a_script.AddToHerd();
        new_a_script.child_flag = true;
        statBox.AddToBreed();
        if (MakingBaby != null)
        {
            MakingBaby();
        }
        return new_a_script;
    }

    /// <summary>
    /// Movement runs in the physics step while input and turning run in Update, so joystic_value
    /// here holds the latest value Update read.
    /// </summary>
    void FixedUpdate()
    {
        Motion();
        SetMotionAnimation();
    }
    void SetMotionAnimation()
    {
        // Attack and Eat play out on layer 0 without a swim trigger overriding them. Otherwise the
        // first match wins: a height slider above 0.4 swims up, below -0.4 swims down, then a
        // horizontal stick beyond 0.4 turns right or left, and anything else sets Move. A trigger
        // is set on every physics step.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack") &&
            !anim.GetCurrentAnimatorStateInfo(0).IsName("Eat"))
        {
            if (heigth_slider.value>0.4f)
            {
                anim.SetTrigger("SwimUp");
            }
            else
            {
                if (heigth_slider.value < -0.4f)
                {
                    anim.SetTrigger("SwimDown");
                }
                else
                {
                    if (Mathf.Abs(joystic_value.x) > 0.4f)
                    {
                        if (joystic_value.x > 0)
                        {
                            anim.SetTrigger("SwimRight");
                        }
                        else
                        {
                            if (joystic_value.x < 0)
                            {
                                anim.SetTrigger("SwimLeft");
                            }
                        }
                    }
                    else
                    {
                        anim.SetTrigger("Move");
                    }
                }
            }
        }
    }

    void Motion()
    {
        if (jumping) return;
        float forward = joystic_value.y;
        float strafe = 0;
        float coeff;
        // Energy scales speed between 30% and 100%: 20 of 100 energy gives 0.2, which is raised to
        // 0.3, and 80 of 100 gives 0.8.
        coeff = Mathf.Clamp((float)stats[StatType.energy] / stats.GetMaxValue(StatType.energy),0.3f,1);
        motion_speed = 0;
        // Forward movement is blocked above water and uses the dash multiplier; backward movement
        // uses back_speed without it.
        if (forward > 0&&!AboveWater) motion_speed = forward * base_speed*speed_multipler*coeff;
        if (forward < 0) motion_speed = forward * back_speed*coeff;

        // The height slider drives vertical speed through base_speed, and rising is cut to zero
        // once the player is at or above water_level.
        strafe = base_speed * heigth_slider.value * coeff;
        if (strafe>0)
        {
            if (position.y>=water_level)
            {
                strafe = 0;
            } 
        }

        step_snd.mute = motion_speed == 0;
        // The vertical position is set directly and held between -100 and water_level; the forward
        // move is then applied along the body's facing.
        trans.position = new Vector3(position.x, 
            Mathf.Clamp(position.y+strafe * Time.fixedDeltaTime, -100, water_level), 
            position.z);
        trans.Translate(0f, 0f, motion_speed * Time.fixedDeltaTime);
        // Speed is the current speed as a share of base_speed, held to 0.3..2, so standing still
        // and reversing both give 0.3; MotionSpeedSMB copies this value to the animator's playback
        // speed.
        anim.SetFloat("Speed", Mathf.Clamp((motion_speed) / base_speed, 0.3f, 2));
    }
    void Rotation()
    {
        float strafe = joystic_value.x;
        // The turn rate in degrees per second grows with the energy stat level: level 4 gives 61.
        rotation_speed = StaticData.StatLevels[StatType.energy] * 0.25f + 60;
        if (strafe != 0)
            trans.Rotate(0f, rotation_speed * strafe * Time.deltaTime, 0f);
    }

    public bool AboveWater
    {
        get
        {
            return position.y > water_level;
        }
    }
    public bool OnSurface
    {
        get
        {
            // Counts the band from half a unit below the surface upward as the surface.
            return position.y >= water_level - 0.5f;
        }
    }

    void Update()
    {
        // The raw axes are read every frame, and Motion and SetMotionAnimation use them in the
        // following physics steps.
        joystic_value.Set(CrossPlatformInputManager.GetAxis("Horizontal"),
                          CrossPlatformInputManager.GetAxis("Vertical"));
        Rotation();
    }

    private void Interractable_Enter(IInterractable interractable)
    {
        // A repeated enter event leaves a single entry but still runs the food and ally checks
        // again.
        if (!linked_ojects.Contains(interractable))
        {
            linked_ojects.Add(interractable);
        }
        if (interractable.interractale_type == InterractableType.Food)
        {
            EatableFound(interractable);
        }
        if (interractable.interractale_type == InterractableType.Ally)
        {
            AllyFound((Ally)interractable);
        }
	}
    private void Interractable_Exit(IInterractable interractable)
    {
        if (linked_ojects.Contains(interractable))
        {
            linked_ojects.Remove(interractable);
        }
        // The eat or ally button hides only once no object of that type remains in range.
        if (interractable.interractale_type == InterractableType.Food)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Food).Count == 0)
            {
                btn_eat_image.gameObject.SetActive(false);
            }
        }
        if (interractable.interractale_type == InterractableType.Ally)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Ally).Count == 0)
            {
                btn_ally_image.gameObject.SetActive(false);
            }
        }
    }
    IEnumerator cr_AllyPopupInfoTimer()
    {
        ally_info_popup_enable = false;
        yield return new WaitForSeconds(ally_info_popup_delay);
        ally_info_popup_enable = true;
    }

    private void UpdateIndicator(StatType type, int val)
    {
        // Indicators take a 0..1 fraction: 50 health of 200 gives 0.25. Only health, energy and
        // hunger are mapped, the same stats PlayerStats is built with.
        indicators[type].Value = val / (float)stats.GetMaxValue(type);
    }
    IEnumerator cr_EnergyConsume()
    {
        // t is shared by refill and consume, so time built up in one mode carries over when the
        // player starts or stops moving.
        float t = 0;
        Action refill = () =>
        {
            if (t > energy_refill_time)
            {
                stats.Incriment(StatType.energy);
                t = 0;
            }
        };
        // The consume interval shrinks as speed grows; each interval takes one point of energy.
        Action consume = () =>
        {
            // Example: with normal_energy_consume_time 1 and a speed equal to base_speed, one
            // point goes each second; at twice base_speed during a dash, one goes every half
            // second.
            if (t > normal_energy_consume_time / (Mathf.Abs(motion_speed) / base_speed))
            {
                stats.Decriment(StatType.energy);
                t = 0;
            }
        };
        while (true)
        {
            yield return null;
            t += Time.deltaTime;
            if (motion_speed == 0)
            {
                refill();
            }
            else
            {
                consume();
            }
            // The button stays off while its cooldown runs, so a dash cannot start inside another.
            dash_button.button.interactable = stats[StatType.energy] >= dash_energy_price && !dash_button.fill.enabled;
        }
    }

    IEnumerator cr_HungerConsume()
    {
        // One WaitForSeconds is built once and reused, so a later change to hunger_consume_time
        // does not alter this loop.
        WaitForSeconds wfs = new WaitForSeconds(hunger_consume_time);
        while (true)
        {
            yield return wfs;
            // Each tick either takes one hunger point or, once hunger is empty, deals
            // out_of_food_damage and sets the hunger indicator to panic until a tick finds hunger
            // above zero again.
            if (stats.GetCurrentValue(StatType.hunger)==0)
            {
                TakeDamege(out_of_food_damage);
                 indicators[StatType.hunger].Panic = true;
                damage_popup.Show();
            }
            else
            {
                stats.Decriment(StatType.hunger);
                indicators[StatType.hunger].Panic = false;
            }
        }
    }

    /// <summary>
    /// The maximum is raised first so that the assignment below is not clamped to the old cap,
    /// which refills the stat to full.
    /// </summary>
    public void StatIncreased(StatType s_type)
    {
        stats.SetMaxValue(s_type, StaticData.GetStatValue(s_type));
        stats[s_type] =  StaticData.GetStatValue(s_type);
    }

    public void TakeDamege(int dmg ,NPCBehaviour sender = null)
    {
        // The stats setter floors health at 0, so the check below fires once health reaches 0.
        stats[StatType.health] -= dmg;
        if (stats[StatType.health]<=0)
        {
            Death();
        }
        damage_popup.Show();
        // When an attacker is given, OnAttackEnemy is raised with it as well, so listeners hear
        // about enemies that hit the player as well as those it hits.
        if (sender != null)
        {
            if (OnAttackEnemy!=null)
            {
                OnAttackEnemy(sender);
            }
        }
    }
    
    /// <summary>
    /// Ends the run: silences the step sound, shows the lose screen, pauses through MainConroller,
    /// then raises Dead.
    /// </summary>
    private void Death()
    {
        step_snd.mute = true;
        MainConroller.Instance.lose_screen.SetActive(true);
        MainConroller.Instance.Pause();
        if (Dead!=null)
        {
            Dead();
        }
        GMHZ_Show.Instance.ShowNow();
    }
}

using UnityEngine;
using System;
using System.Collections;
public class NPCBehaviour : Food {
    [Header("General")]
    public NPCType npc_type;
    public bool coward;         //Будет ли существо воспринимать бой как панику
	public bool DotReturnPullWhileNotEated; //Может ли существо вернуться в пулл не будучи съеденым
    public bool agressive;      //Будет ли существо атаковать при приближении
    public int reward;          //Число прокачки при съедании
	public bool isQuest;        //Является ли NPC квестовым
    public bool eatable_corpse = true;
    [Header("Idle")]
    [Range(0,1)]
    public float mobility;      //Шанс перехода из пассивного состояния в простое Walk
    public float rotation_speed;//Скорость поворота
    public float walk_speed;    //Скорость перемещения в простом состоянии
    public float min_state_time;//Минимльный и максимальный тайминг в состояниях
    public float max_state_time;

    [Header("Battle")]
    public float dash_speed;         //Скорость движения в состоянии агрресии и боевом состоянии
    public float attack_cd;          //Время между атаками

	public float attack_range;       //Дистанция на которую нужно приблизиться для атаки
    public float calm_down_distance; //Дистанция на которую нужно удалиться от цели, чтобы успокоиться при не агрессивном/пацифитивном существе

    public float dead_timer;        //Время, которое должно пройти после смерти чтобы вытащить существо из пула
	public float rotateOnDeath;      //На сколько градусов повернётся тело после падения
    public int damage;               //Урон
	public int max_hp;               //Жизни
    public float distanceAgressive; //C какого растояния агрится

    [Header("Links")]
    public Animator anim;
    public AnimationEventRef anim_ref;
    public HealthIndicator indicator;
    public Transform head;
    public SphereCollider InteractableTrigger;
	public event Action<NPCBehaviour> OnDeath;
	public event Action<NPCBehaviour> OnDestroy;

    [Header("Sounds")]
    public string attack_snd, hit_snd, die_snd;

    private Vector3 direction = Vector3.zero;
    private PlayerController player;
    private Transform _trans;
    public Transform trans {
        get {
            if (_trans==null)
            {
                _trans = GetComponent<Transform>();
            }
            return _trans;
        }
    }
    private float hp;
	private Transform target;
    public States state;
    private float speed;
    private Quaternion target_rotation;
    private int battleSide = -1;
    private NPCBattle curBattle;
    private NPCBattle1 curBattle1;
    private bool isAttaked;
    public bool inSpecialDash;
	/// <summary>
	/// Call before each use, including reuse from the pool. It restores full hp, stops every
	/// coroutine including death and cooldown, and restarts the range check. isAttaked and
	/// inSpecialDash are cleared because a cooldown or lunge cut short would otherwise leave attacks
	/// locked and battle moves stopped.
	/// </summary>
	public virtual void Init(){
		trans.rotation = Quaternion.identity;
		hp = max_hp;
		enable_to_eat = false;
		player = PlayerController.Instance;
		water_level = PlayerController.Instance.water_level;
        if (anim_ref!=null)
        {
            anim_ref.Init(new System.Action[] { Attack });
        }
        if (indicator!=null){
            indicator.Init();
            indicator.value = 1;
            indicator.Show();
        }
        StopAllCoroutines();
        StartCoroutine("cr_CheckRange");
        SetState(States.Idle);
        Idle = true;
        isAttaked = false;
        inSpecialDash = false;
    }
    /// <summary>
    /// y is zeroed and the rotation reduced to yaw, so walking creatures never pitch.
    /// </summary>
    private void SetRandomDirection(){
        direction = UnityEngine.Random.onUnitSphere;
        direction.y = 0;
        target_rotation = Quaternion.LookRotation(direction);
        target_rotation = Quaternion.Euler(0,target_rotation.eulerAngles.y,0);
    }
    /// <summary>
    /// Idle sets speed to 0, so an idle creature only turns.
    /// </summary>
    private void SimpleMove(){
        transform.rotation = Quaternion.Slerp(transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);

        float step = speed * Time.fixedDeltaTime;
        trans.Translate(0,0,step);
        
    }

    public Rigidbody rb
    {
      get
      {
        if (_rb == null)
        {
          _rb = gameObject.GetComponent<Rigidbody>();
        }
        return _rb;
      }
    }
    /// <summary>
    /// Stands still in attack range (step 0) and during the lunge, which moves the body itself.
    /// Only yaw is kept, so the creature stays level.
    /// </summary>
    private void BattleMove() {

        if (inSpecialDash) {
            return;
        }
        float step = AttackRange ? 0 : dash_speed * Time.fixedDeltaTime;
        // Turns toward the target only while the head is farther from the player's nose than from
        // the creature's own pivot. This uses the player even when the target is another creature.
        if (Vector3.Distance(head.position, PlayerController.Instance.playerNoseTip.position) > Vector3.Distance(head.position, trans.position))
        {
            trans.LookAt(target);
        }
        trans.rotation = Quaternion.Euler(0,trans.eulerAngles.y,0);
        rb.MovePosition(trans.position + trans.forward * step);
    }

    
    private Rigidbody _rb;
    void FixedUpdate(){
        // A dead body only has its height capped at 100. Floating is handled by cr_Die.
        if (Dead) {
            if (trans.position.y>100) {
                Vector3 p = trans.position;
                p.y=100;
                trans.position = p;
            }
            return;
        }
        // Living creatures are kept half a unit below water_level.
        if ( trans.position.y > water_level){
            trans.position = new Vector3(trans.position.x, water_level-0.5f, trans.position.z);
        }
        // Set random anim atack
        anim.SetFloat("Rnd", UnityEngine.Random.value);

        // Uses the surface from MainConroller's water transform, not the water_level captured in
        // Init.
        rb.useGravity = AboveWater;
        if (state == States.Agressive || state == States.NPCBattler) {
            BattleMove();
        }
        else {
            SimpleMove();
        }

        if (agressive){
            // distanceAgressive is compared with a squared distance, so it is in squared units. A
            // value of 400 aggroes at 20 units.
            if (((transform.position-player.position).sqrMagnitude) < distanceAgressive) {
            if (state!=States.NPCBattler) {
                ToBattleState();
            }                                                     
            }
        }
    }

    private bool AboveWater
    {
      get
      {
        return trans.position.y > MainConroller.Instance.water.position.y;
      }
    }
    void OnCollisionEnter(Collision col){
        // Any non-player collision turns the heading 180 degrees of yaw. Only target_rotation
        // changes, so SimpleMove turns gradually.
        if (col.collider != null && col.collider.tag != "Player") {
            target_rotation.eulerAngles = new Vector3(target_rotation.eulerAngles.x,target_rotation.eulerAngles.y-180,target_rotation.eulerAngles.z);
        }
    }
    float water_level;
    
    /// <summary>
    /// Attack lunge lasting 0.5 s. Speed is (timer - 0.25) * 20 per second, so it runs from +5 down
    /// to -5. The body moves forward in the first half and back in the second, for a net shift of
    /// about zero. inSpecialDash stops BattleMove from moving the body at the same time.
    /// </summary>
    IEnumerator transformAttack()
    {
        float stepDist = 20;
        float maxTimer = 0.5f;
        float timer = maxTimer;
        inSpecialDash = true;
        while (timer >=0)
        {
            yield return null;
            timer -= Time.deltaTime;
            rb.MovePosition( trans.position + trans.forward * ( timer - maxTimer/2) * stepDist * Time.deltaTime);
        }
        inSpecialDash = false;

    }
    
    private float sqrMagnitudeToPlayer;
	/// <summary>
	/// Изменяем состояние через определённое время
	/// </summary>
	IEnumerator cr_StateTimer(){
        // After a random wait between min_state_time and max_state_time, switches to Walk with
        // chance mobility, otherwise Idle. Entering Idle starts this coroutine again, so idle
        // creatures keep rolling.
        yield return new WaitForSeconds(UnityEngine.Random.Range(min_state_time, max_state_time));
        if (state != States.NPCBattler)
        {
            SetState(UnityEngine.Random.value < mobility ? States.Walk : States.Idle);
            
        }
    }

	/// <summary>
	/// Действия, выполняемые при смена состоянния
	/// </summary>
	private void SetState(States val){
		if (Dead) return;
        // While the current task is WatchBattle, a creature in NPCBattler cannot be moved to any
        // other state. This reads task_controller.current_task, so it must be set whenever a
        // battler changes state.
        if (state == States.NPCBattler && val != States.NPCBattler && MainConroller.Instance.task_controller.current_task.action_req == TaskAction.WatchBattle) {
            return;
        }
		state = val;
        switch (val)
        {
            case States.Idle:
                // Only Idle restarts cr_StateTimer. Every other state stops it, so the timer
                // cannot override a walk or fight.
                Idle = true;
                Agrro = false;
                speed = 0;
                StartCoroutine("cr_StateTimer");
                break;
            case States.Walk:
                Walk = true;
                Agrro = false;
                speed = walk_speed;
                SetRandomDirection();
                StopCoroutine("cr_StateTimer");
                break;
            case States.Agressive:
                Agrro = true;
                speed = dash_speed;
                // Agressive always targets the player's nose tip. NPCBattler keeps the enemy head
                // set by ToNPCBattleState.
                target = PlayerController.Instance.playerNoseTip;
                StopCoroutine("cr_StateTimer");
                break;
            case States.Panic:
                // Panic flees at dash speed on a random heading through SimpleMove, since only
                // Agressive and NPCBattler use BattleMove.
                Agrro = true;
                speed = dash_speed;
                SetRandomDirection();
                StopCoroutine("cr_StateTimer");
                break;
            case States.NPCBattler:
                Agrro = true;
                speed = dash_speed;
                StopCoroutine("cr_StateTimer");
                break;
            default:
                break;
        }
	}
    /// <summary>
    /// Перевод в боевое состояние
    /// </summary>
    public void ToBattleState(){
        // Ignored when already fighting or fleeing.
        if (state == States.Panic || state == States.Agressive) return;
        SetState(coward? States.Panic : States.Agressive);
    }
    /// <summary>
    /// Перевод в состоние простоя
    /// </summary>
    public void ToSimpleState(){
        if (state == States.Idle || state == States.Walk) return;
		SetState(States.Idle);
    }
    /// <summary>
    /// Перевод в боевое состояние нпс
    /// </summary>
    public void ToNPCBattleState(NPCBehaviour enemy, NPCBattle battle, int side) {
        curBattle = battle;
        battleSide = side;
        target = enemy.head;
        SetState(States.NPCBattler);
    }
    public void ToNPCBattleState1(NPCBehaviour enemy, NPCBattle1 battle, int side) {
        curBattle1 = battle;
        battleSide = side;
        target = enemy.head;
        SetState(States.NPCBattler);
    }

	/// <summary>
	/// Clamping to [0, hp] keeps hp from rising on negative damage and from dropping below 0. The
	/// popup shows the raw damage.
	/// </summary>
	public void TakeDamage(float damage){
		if (Dead)
			return;
		hp = Mathf.Clamp(hp - damage, 0, hp);
	    if(hp <= 0){
            isQuest = false;
	    }
		InGamePopup pop = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup> ();
		pop.Show (head.position, Color.red, "-"+damage, 0);
		pop.transform.Translate (0, 4, -5, head);
		if (Dead) {
			StopAllCoroutines ();
			StartCoroutine ("cr_Die"); //Анимация смерти, а также триггер связанный с другими событиями
		} else {
            if (hit_snd != string.Empty)
            {
                Sounder.Instance.Play(hit_snd);
            }
			// hp is float, so this is a fraction: 30 of 120 gives 0.25.
			indicator.value = hp / max_hp;
			ToBattleState ();
		}
	}
	/// <summary>
	/// Срабатывает при нанесении удара, можно проигрывать звук либо, например, сделать разлёт текста с уроном
	/// </summary>
	public void Attack(){

        StartCoroutine(transformAttack());

        player.TakeDamege (damage, this);
        if (attack_snd != string.Empty) {
            Sounder.Instance.Play(attack_snd);
        }
	}

	public void StartAnimationDead(){
		StartCoroutine (cr_Die ());
	}

	/// <summary>
	/// Анимация смерти, а также триггер по достижению смерти существом
	/// </summary>
	public IEnumerator cr_Die(){
		indicator.value = 0;
		anim.Play("Death");
		indicator.Hide ();
        if (eatable_corpse) {
            //Включаем триггер поедания
            enable_to_eat = true;
        }
        if (OnDeath != null)
            OnDeath(this);
        if (MainConroller.Instance.task_controller.current_task.action_req == TaskAction.Save) {
            yield break;
        }
        trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, rotateOnDeath) ;
        float rotation_time = 3, cur_rotation_time = 0;
        float death_time = 0;
		while (death_time < dead_timer) {
			yield return null;
			death_time+=Time.deltaTime;
            if (trans.position.y<water_level -1){
                trans.Translate(0, 1*Time.deltaTime, 0, Space.World);
            }
            if (cur_rotation_time < rotation_time)
            {
                cur_rotation_time += Time.deltaTime;
                trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, (cur_rotation_time / rotation_time) * rotateOnDeath);
            }
        }
        if (StaticData.MissionLevel == 0 && TaskController.Instance.battleFighterDied)
        {
            if (NPCBattle1.Instance.fighter1 != null)
                Destroy(NPCBattle1.Instance.fighter1);
            if (NPCBattle1.Instance.fighter2 != null)
                Destroy(NPCBattle1.Instance.fighter2);
        }
        // Checked every frame. OnDestroy is raised, and the body frozen, only once this flag
        // becomes false.
        while (DotReturnPullWhileNotEated) {
			yield return null;
		}
        rb.isKinematic = true;
        if (OnDestroy != null)
            OnDestroy(this);
    }
    /// <summary>
    /// Мертво ли существо
    /// </summary>
    public bool Dead{
		get{
			if (hp <= 0) {
				anim.Stop();
			}
			return hp <= 0;
		}
    }
    public float DistanceToPlayer{
        get{
            return Vector3.Distance(head.position, PlayerController.Instance.position);
        }
    }
	/// <summary>
	/// Если Агрессивный или пугливый, выбирает атаку при нахождении в пределах дистанции и выключает эту атаку
	/// </summary>
	IEnumerator cr_CheckRange(){
		var wfs = new WaitForSeconds(0.6f);
		while (true) {
			if (Agrro) {
                float distance = DistanceToPlayer;
                if (state != States.NPCBattler) distance = DistanceToPlayer;
                else distance = Vector3.Distance(head.position, target.position);
                if (state == States.Agressive) {
                    AttackRange = distance < attack_range;
                    // Allows one attack per attack_cd. cr_AttackCD clears the flag.
                    if (AttackRange && !isAttaked) {
                        isAttaked = true;
                        Attack();
                        StartCoroutine(cr_AttackCD());
                    }
                } 
                if (state == States.NPCBattler) {
                    AttackRange = distance < attack_range;
                    if (AttackRange && !isAttaked) {
                        isAttaked = true;
                        AttackNPC();
                        StartCoroutine(cr_AttackCD());
                    }
                }

                if (distance > calm_down_distance) {
					SetState(States.Idle);
				}
			}
			yield return wfs;
		}
	}

    private void AttackNPC() {
        StartCoroutine(transformAttack());
        // target is an enemy head, so the creature is found on its parents.
        target.GetComponentInParent<NPCBehaviour>().TakeDamageFromNPC(damage);
        if (attack_snd != string.Empty) {
            Sounder.Instance.Play(attack_snd);
        }

        // battleProgress is reported only when this blow killed the enemy and both sides of the
        // battle this creature fights in (curBattle1 or curBattle) still have members.
        if (curBattle1 != null && curBattle1.side1.Count != 0 && curBattle1.side2.Count != 0 && target.GetComponentInParent<NPCBehaviour>().hp <= 0)
        {
            curBattle1.battleProgress(this, battleSide);
        }
        else if (curBattle1 == null && curBattle.side1.Count != 0 && curBattle.side2.Count != 0 && target.GetComponentInParent<NPCBehaviour>().hp <= 0)
        {
            curBattle.battleProgress(this, battleSide);
        }
    }

    /// <summary>
    /// Same as TakeDamage except it does not change state, since the NPC battle already drives it.
    /// </summary>
    private void TakeDamageFromNPC(int damage) {
        if (Dead)
            return;
        hp = Mathf.Clamp(hp - damage, 0, hp);
        if (hp <= 0) {
            isQuest = false;
        }

        InGamePopup pop = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>();
        pop.Show(head.position, Color.red, "-" + damage, 0);
        pop.transform.Translate(0, 4, -5, head);
        if (Dead) {
            StopAllCoroutines();
            StartCoroutine("cr_Die"); //Анимация смерти, а также триггер связанный с другими событиями
        }
        else {
            if (hit_snd != string.Empty) {
                Sounder.Instance.Play(hit_snd);
            }
            indicator.value = hp / max_hp;
        }
    }

    /// <summary>
    /// Таймер интервала между атаками
    /// </summary>

    IEnumerator cr_AttackCD()
    {
        // Re-enables attacks and fires AttackEnable for the attack animation.
        yield return new WaitForSeconds(attack_cd);
        isAttaked = false;
        ActivateAttackTrigger();
    }

	/// <summary>
	/// Анимация простого шага
	/// </summary>
	public bool Walk{
		get{ return !anim.GetBool("Idle"); }
		set{ anim.SetBool("Idle", !value); }
	}
	/// <summary>
	/// Анимация стоянки
	/// </summary>
	public bool Idle{
		get{ return anim.GetBool("Idle"); }
		set{ anim.SetBool("Idle", value); }
	}
	/// <summary>
	/// Анимация агрессии, взяв за цель игрока
	/// </summary>
	public bool Agrro{
		get{ return anim.GetBool("Agrro"); }
		set{ anim.SetBool("Agrro", value); }
	}

	/// <summary>
	/// Расстояние для атаки, попало в расстояние, значит начинаем атаковать
	/// </summary>
	bool AttackRange{
		// Kept in the Animator. BattleMove reads it to stop moving.
		get{ return anim.GetBool("AttackRange"); }
		set{ anim.SetBool("AttackRange", value); }
	}

    /// <summary>
    /// Включение анимаций атаки
    /// </summary>

	void ActivateAttackTrigger(){
		anim.SetTrigger("AttackEnable");
	}

	public enum States{
		Idle,
		Walk,
		Agressive,
		Panic,
        NPCBattler
	}

    /// <summary>
    /// Becomes a corpse interactable once cr_Die enables eating.
    /// </summary>
    public override InterractableType interractale_type
    {
        get
        {
            if (enable_to_eat) return InterractableType.npc_corpse;
            return InterractableType.npc;
        }
    }

}

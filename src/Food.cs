/*
 * An eatable item. Eated reads the health and hunger amounts from values, shows them in a popup
 * and raises OnEat. BotController and ConfineBot listen to OnEat to recycle or remove the object.
 * Subclasses can override Eated and the interaction type.
 */
using UnityEngine;

public class Food : MonoBehaviour , IInterractable{

    [Header("Food info")]
    public StatValuePair[] values;

    [SerializeField]
    protected InterractableType obj_interractable_type;

    [SerializeField]
    FoodType type_of_food;
    public FoodType TypeOfFood { get { return type_of_food; } }

    public string[] task_keys;

    public bool enable_to_eat;

    public event System.Action<Food> OnEat;

    public virtual void Eated()
    {
        int damage = 0;
        int food = 0;
        // If several pairs share a type, the last one wins, and a type with no pair shows as 0.
        foreach(var p in values)
        {
            if (p.type == StatType.health)
                damage = p.value;
            if (p.type == StatType.hunger)
                food = p.value;
        }
        // The local named damage holds the health gain.
        MainConroller.Instance.popup.Show(string.Format("Health +{0} \n Food +{1}", damage, food));




        if (OnEat != null) {
            OnEat (this);
        }
    }

    #region IInterractable implementation

    public virtual InterractableType interractale_type {
        get {
            return obj_interractable_type;
        }
    }

    #endregion



    public MonoBehaviour GetMB ()
    {
        return this;
    }
}

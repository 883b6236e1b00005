/*
 * UI fill bar. Value sets the Image fill amount, and the Panic flag drives the animator's LOW
 * bool, which is forwarded only when the flag changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour
{
    public Image fill;
    public Animator anim;
    private float value;
    private bool panic;

    public float Value { 
        get { return value; }
        set { fill.fillAmount = value;this.value = value; } 
    }

    public bool Panic {
        get { return panic; }
        set {
            if (panic == value)
                return;            
            anim.SetBool("LOW", value);
            panic = value;
        }
    }
}

/*
 * Runs a click-through tutorial while the game is paused. Show rebuilds the step list, pauses and
 * shows the step at index step. Each OnClick closes the current step and shows the next; after the
 * last one it saves the completion flag, hides the tutorial and resumes play. Clicks come from a
 * mouse release anywhere while clicker is enabled, or from the button of a step that refers to a
 * UI element. Such steps move that element under this object and disable clicker until the step
 * closes, when the element's parent and position are restored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TutorialController : MonoBehaviour 
{
    public Text message;
    public RectTransform arrow;
    public RectTransform whale_menu;
    public RectTransform upgrages;
    public RectTransform window;
    public Button clicker;
    public RectTransform popup;

    /// <summary>
    /// Indexed by message index, not step index, so it needs at least 16 entries; popup_positions
    /// needs at least 2.
    /// </summary>
    [Header("pos: x, pos: y, rt: z")]
    public Vector3[] arrow_values;

    public Vector2[] popup_positions;
    public GameObject[] icons;

    string[] messages =
    {
        "Welcome to the ocean! Even the mightiest megalodon must first learn to hunt and survive, so lets go through the basics. ",
        "Use stick on the left to swim under water.",
        "Use attack button to attack enemies. ",
        "Use jump button to jump",
        "Use speed button to run faster.",
        "Mind your health and stamina! Eat well and pick your fights smart to survive. ",
        "Don’t starve! Hunger turns you weak and damages your health. Keep you hunger bar full by eating on time.",
        "Attacks and dashes consume stamina. Once your stamina runs low, you have to rest.",
        "Take a look at radar to observe more sea dweller around your",
        "For completing missions you will get gold.",
        "Tap your avatar to open character menu",
        "Here you can see your statistics and try to make a baby." ,
        "Here you can see your statistics and try to make a baby.",
        "To make companions you must reach 5th level. To make babies you must reach 10th level.",
        "In order to make companion or baby you need to find another Squid and hit appropriate button.",
        "Here you can also upgrade your Squid. Earn gold and spend it for upgrades wisely.",
        "Good luck hunting!"
    };

    /// <summary>
    /// Builds 14 steps, each taking the message and arrow value at the same index; steps with
    /// show_arrow false leave arrow_value unset, since no arrow is shown.
    /// </summary>
    void InitSteps()
    {
        steps = new List<TutorialStep>();
        steps.Add(new TutorialStep() { message = messages[0], show_arrow = false});
        steps.Add(new TutorialStep() { show_stick = true, message = messages[1], arrow_value = arrow_values[1], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[2], arrow_value = arrow_values[2], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[4], arrow_value = arrow_values[4], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[5], arrow_value = arrow_values[5], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[6], arrow_value = arrow_values[6], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[7], arrow_value = arrow_values[7], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[8], arrow_value = arrow_values[8], popup_position = popup_positions[0]});
        steps.Add(new TutorialStep() { message = messages[9], show_arrow = false, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[11], arrow_value = arrow_values[11], refered_object = whale_menu, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[12], arrow_value = arrow_values[12], popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[14], show_arrow = false, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[15], arrow_value = arrow_values[15], refered_object = upgrages, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[16], show_arrow = false, popup_position = popup_positions[1], show_stick = true });
    }

    private class TutorialStep
    {
        public RectTransform refered_object;
        public GameObject icons_parent;
        public bool show_stick = false;
        public Vector2 popup_position;
        public string message = string.Empty;
        public Vector3 arrow_value;
        public bool show_arrow = true;

        /// <summary>
        /// The x and y of arrow_value give the arrow's anchored position.
        /// </summary>
        public Vector2 ArrowPosition
        {
            get
            {
                return new Vector2(arrow_value.x, arrow_value.y);
            }
        }
        /// <summary>
        /// The z of arrow_value is a rotation about z only, so the arrow turns in the screen plane.
        /// </summary>
        public Vector3 ArrowRotation
        {
            get
            {
                return new Vector3(0, 0, arrow_value.z);
            }
        }
    }

    public void Show()
    {
        InitSteps();
        gameObject.SetActive(true);
        MainConroller.Instance.Pause(); 
        MainConroller.Instance.MCR.ShowStick(true);
        ShowStep();
    }
    /// <summary>
    /// The current step is closed before step advances, because ClosePreviousStep reads
    /// steps[step].
    /// </summary>
    public void OnClick()
    {
        ClosePreviousStep();
        step += 1;
        // Past the last step, the flag is saved, the tutorial and window are hidden and play
        // resumes.
        if (step == steps.Count)
        {
            StaticData.TutorialCompleted = true;
            StaticData.Save();
            gameObject.SetActive(false);
            window.gameObject.SetActive(false);
             
          
            MainConroller.Instance.Play(true);
            
            return;
        }
        ShowStep();
    }

    void Update()
    {        
        // clicker.enabled is false while a step's own button is shown, so only that button
        // advances the tutorial.
        if (Input.GetMouseButtonUp(0) && clicker.enabled)
            OnClick();
    }

    List<TutorialStep> steps;
    int step;

    /// <summary>
    /// Shows steps[step]; step must be below steps.Count.
    /// </summary>
    void ShowStep()
    {
        var stp = steps[step];
        message.text = stp.message;
        popup.anchoredPosition = stp.popup_position;
        arrow.gameObject.SetActive (stp.show_arrow);
        if (stp.show_arrow)
        {
            arrow.anchoredPosition = stp.ArrowPosition;
            arrow.eulerAngles = stp.ArrowRotation;       
        }
        MainConroller.Instance.MCR.ShowStick(stp.show_stick);
        if (stp.icons_parent != null)
        {
            stp.icons_parent.SetActive(true);
        }
        if(stp.refered_object != null)
        {
            // The parent and sibling index are kept in single fields, so only one referred element
            // can be out of place at a time.
            previous_parent = stp.refered_object.parent;
            previous_sibling_index = stp.refered_object.GetSiblingIndex();
            // SetParent keeps the world position by default, so the element stays where it was on
            // screen.
            stp.refered_object.SetParent(base.transform);

            var btn = stp.refered_object.GetComponent<Button>();
            // The referred element must carry a Button; clicking it advances the tutorial through
            // OnClick.
            btn.onClick.AddListener(OnClick);
            clicker.enabled = false;
        }
    }

    Transform previous_parent;
    int previous_sibling_index;

    /// <summary>
    /// Undoes ShowStep for the current step. It hides the icons and puts the element back in its
    /// old parent and order. It removes the listener so later clicks on that button do not advance
    /// the tutorial, and it enables clicker again.
    /// </summary>
    void ClosePreviousStep()
    {
        var stp = steps[step];
        if (stp.icons_parent != null)
        {
            stp.icons_parent.SetActive(false);
        }
        if (stp.refered_object != null)
        {
            stp.refered_object.SetParent(previous_parent);
            stp.refered_object.SetSiblingIndex(previous_sibling_index);

            var btn = stp.refered_object.GetComponent<Button>();
            btn.onClick.RemoveListener(OnClick);
            clicker.enabled = true;
        }
    }
}

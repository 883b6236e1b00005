/*
 * Presents a 0..1 Slider as a signed value from -1 to 1 and reports whether a pointer is holding
 * it. Releasing the pointer snaps the slider back to the centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeigthSlider : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    private bool interracting;
    public Slider slider;

    public float value
    {
        get { return (slider.value-0.5f)*2f; }
        // Example: 1 maps to 1, -1 to 0 and 0 to 0.5, and anything beyond ±1 is clamped.
        set { slider.value = Mathf.Clamp((value/2f)+0.5f,0,1); }
    }

    public bool Interracting
    {
        get { return interracting; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        interracting = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        interracting = false;
        value = 0;
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the bars drawn over creatures: Show and Hide run the fade coroutines that a subclass
/// provides, each stopping the one still running.
/// </summary>
public abstract class SimpleIndicator : MonoBehaviour
{
    public SpriteRenderer sr_back;
    public float anim_time = 0.5f;
    protected bool inited;
    private Coroutine fade;

    public virtual void Init()
    {
        inited = true;
    }

    public void Show()
    {
        StartFade(cr_Show());
    }

    public void Hide()
    {
        StartFade(cr_Hide());
    }

    private void StartFade(IEnumerator routine)
    {
        if (fade != null)
        {
            StopCoroutine(fade);
        }
        fade = StartCoroutine(routine);
    }

    protected abstract IEnumerator cr_Show();
    protected abstract IEnumerator cr_Hide();
}

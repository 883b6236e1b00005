using UnityEngine;

/// <summary>
/// On awake set instance of this class.
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> {

    public static T Instance {
        get;
        set;
    }

    protected virtual void Awake () {
        if (Instance == null) {
            Instance = (T) this;
            DontDestroyOnLoad (gameObject);
        } else {
            // Destroying the duplicate's GameObject also removes any other components on it.
            Destroy (gameObject);
        }
    }
}

using UnityEngine;

/// <summary>
/// Singleton base of the managers. The first instance becomes Instance and survives scene loads,
/// so the managers built in StartScene serve MainMenu and Endless; a later duplicate destroys its
/// own object.
/// </summary>
public class Manager<T> : MonoBehaviour where T : Manager<T>
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public virtual void Start()
    {
    }
}

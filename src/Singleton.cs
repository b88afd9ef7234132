/*
 * Keeps the first instance of each T in GetInstance across scene loads and destroys any later
 * copy's whole object.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T GetInstance { get; private set; }

    protected virtual void Awake()
    {
        if (GetInstance == null)
        {
            GetInstance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else if (GetInstance != this)
        {
            // Destroy takes effect only after this frame, so subclasses must check GetInstance
            // themselves after base.Awake, as DataBase does.
            Destroy(gameObject);
        }
    }
}

/*
 * Gives each subclass a static instance, found by a scene search on first access and then cached;
 * it stays null, and searches again, while none exists.
 */
using UnityEngine;

public abstract class SingletonMonoBehavibour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}

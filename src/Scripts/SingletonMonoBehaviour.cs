/*
 * Gives a lazily found, cached scene instance of T; when none exists it logs an error and returns
 * null, searching again on the next access.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (null == instance)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (null == instance)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }
            return instance;
        }
    }
}

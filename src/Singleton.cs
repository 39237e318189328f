using UnityEngine;

/// <summary>
/// Base for one-of-a-kind managers: instance is the live T in the scenes, cached on first use and
/// found again once the cached one is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T cached;

    public static T instance
    {
        get
        {
            // A destroyed object compares equal to null, so a manager lost with its scene is
            // looked up again.
            if (cached == null)
            {
                cached = FindObjectOfType<T>();
            }
            return cached;
        }
    }
}

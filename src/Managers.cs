/*
 * Keeps the first Managers object across scene loads and destroys any later copy in Awake.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
    private static Managers _instance;
    // Use this for initialization
    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
}

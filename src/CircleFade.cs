/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class CircleFade : MonoBehaviour
{
    
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}

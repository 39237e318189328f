/*
 * Plays the inline-skate one-shot sound at this object's position unless Tar.tar is true.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour 
{
	public void Skate()
	{
        if(!Tar.tar)
        {
		    Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.inlineSkates, transform.position, transform.rotation);
        }
	}
}

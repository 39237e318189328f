/*
 * Base for menu screens on a push/pop stack: OnPush and OnReturn show the screen and select
 * firstButton, while OnPop and OnLeave hide it. Update watches the EventSystem selection. On each
 * change, it plays a pooled scratch sound, moves a ShakingText component from the old selection to
 * the new one and sets the pitch by stick direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class UIScreen : MonoBehaviour
{
    public GameObject firstButton;
    public AudioMixerSnapshot normal;
    public AudioMixerSnapshot noSFX;

    protected GameObject current;
    protected GameObject last;

    /// <summary>
    /// Static, so one value is shared by every screen; it starts at -1.
    /// </summary>
    public static int currentLevel = -1;

    public virtual void OnPush()
    {   
        gameObject.SetActive(true);
        EventSystem.current.SetSelectedGameObject(firstButton);
    }

    public virtual void OnPop()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnLeave(UIScreen newScreen)
    {
        gameObject.SetActive(false);
    }

    public virtual void OnReturn(UIScreen previousScreen)
    {
        gameObject.SetActive(true);
        EventSystem.current.SetSelectedGameObject(firstButton);
    }

    protected virtual void Update()
    {
        current = EventSystem.current.currentSelectedGameObject;

        if (current != last)
        {
            PoolObject hoverSound;

            hoverSound = AudioManager.instance.PlayOneShot2DPool(AudioManager.instance.recordScratches, Vector3.zero, Quaternion.identity);

            if (last != null)
            {
                Destroy(last.GetComponent<ShakingText>());
            }

            last = current;

            if (current != null)
            {
                current.AddComponent<ShakingText>();
            }

            // Pitch is 1.2 for up or right past 0.5 and 0.8 for down or left; otherwise the pooled
            // source keeps whatever pitch it had.
            if (Input.GetAxis("Vertical") > 0.5f || Input.GetAxis("Horizontal") > 0.5f)
            {
                hoverSound.GetComponent<AudioSource>().pitch = 1.2f;
            }
            else if (Input.GetAxis("Vertical") < -0.5f || Input.GetAxis("Horizontal") < -0.5f)
            {
                hoverSound.GetComponent<AudioSource>().pitch = 0.8f;
            }
        }
    }

    public IEnumerator TutPop()
    {
        // Even a zero wait yields, so the pop runs on a later frame rather than inside the caller.
        yield return new WaitForSeconds(0.0f);
        ScreenManager.instance.Pop();
    }
}

/*
 * A singleton that owns all game audio: it plays one-shot sound effects, voice lines and loops on
 * pooled audio objects, and runs a music player on the single audioSource. StartPlaying starts
 * DJTrack, which shows the track title through NowPlaying, plays the track and then hands over to
 * TransitionTrackUp, which plays a record scratch and moves to the next track, so the chain
 * repeats. The LeftTrack and RightTrack buttons in Update break that chain and start a scratch
 * transition the other way. Voice clips set VOplaying, which holds back new random and tutorial
 * voice lines until DespawnAudio clears it after the clip's length. Waits use real seconds, so
 * music and despawns go on while time scale is near zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Audio;
using DG.Tweening;

public class AudioManager : Singleton<AudioManager>
{
    [Header("Music")]
    public AudioClip[] tracks;
    /// <summary>
    /// One of these is picked at random and played before each track change.
    /// </summary>
    public AudioClip[] recordScratches;

    [Header("SFX")]
    public AudioClip[] hits;
    public AudioClip[] cassettePickup;
    public AudioClip[] trolleyBell;
    public AudioClip[] enemyShot;
    public AudioClip[] playerImpactFromShot;
    public AudioClip[] jumpPad;
    public AudioClip[] inlineSkates;
    public AudioClip[] groundPound;
    public AudioClip[] skatingThroughTar;
    public AudioClip[] landing;
    public AudioClip[] meteorImpact;
    public AudioClip[] meteorFireLoop;
    public AudioClip[] glassShatter;
    public AudioClip[] negativeCallouts;
    public AudioClip[] fallingBuildings;
    public AudioClip[] buildingImpacts;
    public AudioClip[] buildingExplosion;
    public AudioClip[] countDown;
    public AudioClip[] startBoost;
    public AudioClip[] endBoost;
    public AudioClip[] deathScratch;
    public AudioClip[] goldenRollerBlade;
    public AudioClip[] obstacleHit;
    public AudioClip[] confidenceUp;
    public AudioClip[] confidenceDown;
    public AudioClip[] explosion;
    public AudioClip[] lowBoost;
    public AudioClip[] overHeat;
    public AudioClip[] cameraSnap;
    public AudioClip[] laserSound;
    public AudioClip[] transformation;
    public AudioClip[] bigAssExplosion;

    [Header("VO")]
    public AudioClip[] callouts;
    public AudioClip[] radicallyInlined;
    public AudioClip[] intro;
    public AudioClip[] levelZero;
    public AudioClip[] levelOne;
    public AudioClip[] levelTwo;
    public AudioClip[] levelThree;
    public AudioClip moveTutorial;
    public AudioClip jumpTutorial;
    public AudioClip boostTutorial;
    public AudioClip cassettesTutorial;
    public AudioClip timeTutorial;
    public AudioClip star1;
    public AudioClip star2;
    public AudioClip star3;
    public AudioClip star4;
    public AudioClip star5;
    public AudioClip star6;
    public AudioClip star7;

    [Header("Snapshots")]
    public AudioMixerSnapshot normalSnapshot;
    public AudioMixerSnapshot tutorialSnapshot;
    public AudioMixerSnapshot starSnapshot;

    [Header("Audiosources")]
    public AudioSource audioSource;

    [Header("Now Playing")]
    public Text nowPlaying;

    /// <summary>
    /// Set when a voice clip is spawned and cleared in DespawnAudio; while set, PlayTutorialVO and
    /// PlayOneShotVO do nothing.
    /// </summary>
    internal bool VOplaying;
    /// <summary>
    /// True while the track title is shown; track-switch input is ignored meanwhile.
    /// </summary>
    private bool bNowPlaying = false;
    private int currentTrack;
    /// <summary>
    /// Seconds since the last track switch, used as a one-second cooldown on the switch buttons.
    /// </summary>
    private float timer;

    public void StartPlaying()
    {
        // Always starts from the first track; later tracks are reached through TransitionTrackUp.
        currentTrack = 0;
        // Started by name so that Update can stop it with StopCoroutine(string).
        StartCoroutine("DJTrack");
    }

    void Update()
    {
        // Unscaled, so the cooldown still counts while time is slowed for tutorial voice lines.
        timer += Time.unscaledDeltaTime;

        if (Input.GetButtonDown("LeftTrack") && bNowPlaying == false && timer > 1f)
        {
            timer = 0f;
            // Stops the track and every music coroutine before the new transition, so only one
            // chain drives audioSource at a time.
            audioSource.Stop();
            StopCoroutine("DJTrack");
            StopCoroutine("TransitionTrackUp");
            StopCoroutine("TransitionTrackDown");
            StopCoroutine("NowPlaying");
            StartCoroutine("TransitionTrackDown");
        }
        else if (Input.GetButtonDown("RightTrack") && bNowPlaying == false && timer > 1f)
        {
            timer = 0f;
            audioSource.Stop();
            StopCoroutine("DJTrack");
            StopCoroutine("TransitionTrackUp");
            StopCoroutine("TransitionTrackDown");
            StopCoroutine("NowPlaying");
            StartCoroutine("TransitionTrackUp");
        }
    }

    #region one shot
    public void PlayTutorialVO(AudioClip clip, Vector3 pos, Quaternion quat)
    {
        if (!VOplaying)
        {
            // Near zero rather than zero; the despawn wait runs in real seconds, so the clip still
            // ends and is despawned.
            Time.timeScale = 0.00001f;
            Singleton<GameManager>.instance.allowedToControl = false;            
            // TransitionTo(0) switches the mixer snapshot at once.
            tutorialSnapshot.TransitionTo(0);
            CreateAudioSource<VOTutorial>(clip, pos, quat);
        }
    }

    public void PlayStarVO(AudioClip clip, Vector3 pos, Quaternion quat)
    {
        starSnapshot.TransitionTo(0);
        CreateAudioSource<StarVO>(clip, pos, quat);
    }

    public void PlayOneShotVO(AudioClip[] clips, Vector3 pos, Quaternion quat, int chance)
    {
        // With ints the upper bound is excluded, so this plays one time in chance; e.g. chance 3
        // yields 0, 1 or 2 and plays only on 0.
        if (Random.Range(0, chance) == 0 && !VOplaying)
        {
            CreateAudioSource<VO>(RandomClip(clips), pos, quat);
        }
    }

    public AudioClip PlayOneShot2D(AudioClip[] clips, Vector3 pos, Quaternion quat)
    {
        // The chosen clip is returned so the caller knows which one is playing.
        AudioClip clip = RandomClip(clips);
        CreateAudioSource<SFX2D>(clip, pos, quat);
        return clip;
    }

    /// <summary>
    /// Returns the spawned object so the caller can change its AudioSource afterwards, as
    /// GameManager does to reset the pitch.
    /// </summary>
    public PoolObject PlayOneShot2DPool(AudioClip[] clips, Vector3 pos, Quaternion quat)
    {
        AudioClip clip = RandomClip(clips);
        return CreateAudioSource<SFX2D>(clip, pos, quat);
    }

    public void PlayOneShot3D(AudioClip[] clips, Vector3 pos, Quaternion quat)
    {
        CreateAudioSource<SFX3D>(RandomClip(clips), pos, quat);
    }
    #endregion

    #region loop
    public PoolObject PlayLoop(AudioClip[] clips, Vector3 pos, Quaternion quat, Transform parent)
    {
        // The loop is parented so it follows that transform; the caller keeps the returned object
        // to despawn it.
        return CreateAudioSource<Loop>(RandomClip(clips), pos, quat, parent);
    }

    public PoolObject PlayLoop2D(AudioClip[] clips, Vector3 pos, Quaternion quat, Transform parent)
    {
        return CreateAudioSource<Loop2D>(RandomClip(clips), pos, quat, parent);
    }
    #endregion

    /// <summary>
    /// Takes a pooled object of type T, gives its AudioSource the clip, places it, plays it and
    /// schedules its despawn. Voice types set VOplaying and keep their pitch; every other type gets
    /// a random pitch between 0.9 and 1.1.
    /// </summary>
    PoolObject CreateAudioSource<T>(AudioClip clip, Vector3 pos, Quaternion quat) where T : PoolObject
    {
        var sfx = PoolManager.instance.Spawn<T>();

        AudioSource sfxSource = sfx.GetComponent<AudioSource>();
        sfxSource.clip = clip;

        if (typeof(T) == typeof(VO) || typeof(T) == typeof(VOTutorial) || typeof(T) == typeof(StarVO))
        {
            VOplaying = true;
        }
        else
        {
            sfxSource.pitch = RandomPitch();
        }

        sfx.transform.position = pos;
        sfx.transform.rotation = quat;
        sfxSource.Play();

        if (typeof(T) != typeof(Loop) || typeof(T) != typeof(Loop2D))
            StartCoroutine(DespawnAudio(sfx, clip.length));

        return sfx;
    }

    /// <summary>
    /// Like the other overload, but it parents the object and schedules no despawn, so the object
    /// stays spawned until the caller despawns it.
    /// </summary>
    PoolObject CreateAudioSource<T>(AudioClip clip, Vector3 pos, Quaternion quat, Transform parent) where T : PoolObject
    {
        var sfx = PoolManager.instance.Spawn<T>();
        sfx.transform.position = pos;
        sfx.transform.rotation = quat;
        // SetParent keeps the world position set just above.
        sfx.transform.SetParent(parent);

        AudioSource sfxSource = sfx.GetComponent<AudioSource>();
        sfxSource.clip = clip;

        if (typeof(T) == typeof(VO) || typeof(T) == typeof(VOTutorial) || typeof(T) == typeof(StarVO))
        {
            VOplaying = true;
        }
        else
        {
            sfxSource.pitch = RandomPitch();
        }
        
        sfxSource.Play();

        return sfx;
    }

    #region DJ
    IEnumerator TransitionTrackUp()
    {
        // A random scratch plays first; the next track begins only after the scratch's full
        // length.
        audioSource.clip = RandomClip(recordScratches);
        audioSource.Play();

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(audioSource.clip.length));

        currentTrack++;

        // Wraps past the last track; e.g. with four tracks, 3 becomes 4 and is reset to 0.
        if (currentTrack > tracks.Length - 1)
        {
            currentTrack = 0;
        }

        StartCoroutine("DJTrack");
    }
    IEnumerator TransitionTrackDown()
    {
        audioSource.clip = RandomClip(recordScratches);
        audioSource.Play();

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(audioSource.clip.length));

        currentTrack--;

        // Wraps below the first track; e.g. with four tracks, 0 becomes -1 and then 3.
        if (currentTrack < 0)
        {
            currentTrack = tracks.Length - 1;
        }

        StartCoroutine("DJTrack");
    }

    /// <summary>
    /// Half a second of silence, then the title and the track; when the track ends
    /// TransitionTrackUp follows, so the playlist repeats until Update interrupts it.
    /// </summary>
    IEnumerator DJTrack()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        StartCoroutine("NowPlaying");

        audioSource.clip = tracks[currentTrack];
        audioSource.Play();

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(tracks[currentTrack].length));
        StartCoroutine("TransitionTrackUp");
    }

    IEnumerator NowPlaying()
    {
        bNowPlaying = true;

        // Only indices 0 to 3 have a title; any other index leaves the previous text.
        switch (currentTrack)
        {
            case 0:
                nowPlaying.text = "Now Playing - Chicken Scratch - by Alex Rivera";
                break;
            case 1:
                nowPlaying.text = "Now Playing - Funky Dunk - by Jordan Vale";
                break;
            case 2:
                nowPlaying.text = "Now Playing - Mr.Styles - by Alex Rivera";
                break;
            case 3:
                nowPlaying.text = "Now Playing - Bad Feelings - by Jordan Vale";
                break;
        }
        // SetUpdate(true) makes the fades ignore time scale, in step with the real-time waits.
        nowPlaying.DOFade(1f, 0.25f).SetUpdate(true);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2f));
        nowPlaying.DOFade(0f, 0.25f).SetUpdate(true);

        // Switching stays blocked until the fade-out is done, about 2.25 seconds after the fade-in
        // began.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.25f));
        bNowPlaying = false;
    }
    #endregion

    IEnumerator DespawnAudio<T>(T audio, float time) where T : PoolObject
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(time));

        // Voice and star voice lines bring the mixer back to the normal snapshot; tutorial voice
        // only clears the flag.
        if (typeof(T) == typeof(VO) || typeof(T) == typeof(StarVO))
        {
            VOplaying = false;
            normalSnapshot.TransitionTo(0);
        }
        else if (typeof(T) == typeof(VOTutorial))
        {
            VOplaying = false;
        }

        PoolManager.instance.DeSpawn(audio);
    }

    float RandomPitch()
    {
        // With floats both ends can be returned.
        return Random.Range(0.9f, 1.1f);
    }

    AudioClip RandomClip(AudioClip[] clips)
    {
        // The int upper bound is exclusive, so any index from 0 to Length - 1 can come up; an
        // empty array fails at the index.
        int index = Random.Range(0, clips.Length);
        return clips[index];
    }
}

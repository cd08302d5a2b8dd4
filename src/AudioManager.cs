using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
 
/// <summary>
/// Shared sound player used through static calls. One GameObject named "AudioManager" holds a
/// "Music" child and an "SFX" child. Each of those has one child per clip, and that child's
/// AudioSource is the template for the clip.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    // Volume
    private static float MaxVolume_BGM = 1;
    private static float CurrentVolumeNormalized_BGM = 1f;
    private static float CurrentVolumeNormalized_SFX = 1f;
    private static bool isMuted = false;

    private List<AudioSource> sfxSources;
    private AudioSource bgmSource;

    public AudioManager(){

    }

    // Copied AudioManager Initialization from https://ourcade.co/packages/audio-manager/

    public static AudioManager GetInstance()
    {
        // The instance is found or built on first use, and every later call returns the cached
        // instance.
        if (instance == null)
        {
            // An object already in the scene is reused by name, so its children and their source
            // settings are kept rather than rebuilt.
            GameObject audioManagerObject = GameObject.Find("AudioManager");

            if (audioManagerObject == null)
            {
                audioManagerObject         = new GameObject("AudioManager");
                instance                   = audioManagerObject.AddComponent<AudioManager>();
                instance.CreateAudioSources("Music");
                instance.CreateAudioSources("SFX");
            }
            else
            {
                // A found object is not scanned for clips, so its Music and SFX children must
                // already exist.
                instance = audioManagerObject.GetComponent<AudioManager>();
            }

            // This runs in both branches, so bgmSource exists before any music call.
            instance.Initialize();
        }

        return instance;
    }

    private void Initialize()
    {
        this.bgmSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Syncs the child named name with Resources/Audio/name. There is one child per clip, existing
    /// children are reused by clip name, and children with no matching clip are destroyed. An empty
    /// folder leaves the holder with no children and returns an empty list.
    /// </summary>
    public List<AudioSource> CreateAudioSources(string name)
    {
        // Get the contents of Resources/Audio/(name)
        List<AudioSource> clips = new List<AudioSource>();

        Object[] allClips = Resources.LoadAll("Audio/" + name, typeof(AudioClip));

        // Create GameObject children for each of the AudioClip
        Transform transformHolder = this.transform.Find(name);

        if (transformHolder == null)
        {
            transformHolder = new GameObject(name).transform;
            transformHolder.parent = this.transform;
        }

        List<Transform> orphanedClips = new List<Transform>();

        // Children are listed before the loop, so any still listed afterwards have no clip and are
        // removed.
        foreach (Transform t in transformHolder) orphanedClips.Add(t);

        foreach (Object clip in allClips)
        {
            AudioClip audioClip = (AudioClip) clip;
            
            // Matching is by name only, so two clips with the same name share one child.
            Transform clipTransform = transformHolder.Find(audioClip.name);

            // First check if the clip has already been added as a child object
            AudioSource clipSource;
            if (clipTransform == null)
            {
                // Add a child object of the clip's name if it hasn't been already
                Debug.Log("Creating: "  + audioClip);
                clipTransform = new GameObject(audioClip.name).transform;
                clipTransform.parent = transformHolder;

                // Add the correct AudioSource component
                clipSource = clipTransform.gameObject.AddComponent<AudioSource>();
            }
            else
            {
                // A reused child keeps its AudioSource settings, such as volume, which later serve
                // as that clip's base level.
                clipSource = clipTransform.GetComponent<AudioSource>();
            }

            // Attach the AudioClip to the AudioSource
            clipSource.clip = audioClip;

            // Add the AudioSource to the List
            clips.Add(clipSource);

            // Clear from the list of tranforms to remove
            orphanedClips.Remove(clipTransform);
        }

        // Remove the GameObjects that are no longer needed
        foreach (Transform t in orphanedClips)
        {
            // The object is removed at once rather than at the end of the frame.
            DestroyImmediate(t.gameObject);
        }

        // Return the List
        return clips;
    }

    // Volume
    private static float GetSFXOriginalVolume(AudioClip clip){
        AudioManager audioManager = GetInstance();

        // Reads the template source's volume, which is the clip's own level before the SFX setting
        // applies.
        Transform holder = audioManager.transform.Find("SFX/" + clip.name);
        return holder.GetComponent<AudioSource>().volume;
    }

    public static float GetBGMVolume(){
        // Muting returns 0 without touching the stored levels, so they come back when unmuted.
        // Example: a template volume of 0.8 and a setting of 0.5 give 0.4.
        return isMuted ? 0 : MaxVolume_BGM * CurrentVolumeNormalized_BGM;
    }

    public static float GetSFXVolume(){
        return isMuted ? 0 : CurrentVolumeNormalized_SFX;
    }

    public static float GetSFXVolume(AudioClip clip){
        // Example: a template volume of 0.6 and an SFX setting of 0.5 give 0.3.
        return isMuted ? 0 : CurrentVolumeNormalized_SFX * GetSFXOriginalVolume(clip);
    }

    // BGM

    /// <summary>
    /// This will get (and reset) the BGM AudioSource.
    /// </summary>
    private AudioSource GetMusicSource(AudioClip clip)
    {
        AudioManager audioManager = GetInstance();

        // The clip needs a child under Music, or holder is null and the lines below throw.
        Transform holder = transform.Find("Music/" + clip.name);

        // Reset BGM AudioSource
        Destroy(this.bgmSource);
        this.bgmSource = Utility.CopyComponent(holder.GetComponent<AudioSource>(), audioManager.gameObject);
        // The template's volume becomes the music ceiling that the normalized setting scales.
        MaxVolume_BGM = this.bgmSource.volume;
        // Set volume
        this.bgmSource.volume = GetBGMVolume();

        return this.bgmSource;
    }


    private AudioSource GetMusicSource(string clip)
    {
        AudioManager audioManager = GetInstance();

        Transform holder = transform.Find("Music/" + clip);

        // Reset BGM AudioSource
        Destroy(this.bgmSource);
        this.bgmSource = Utility.CopyComponent(holder.GetComponent<AudioSource>(), audioManager.gameObject);
        MaxVolume_BGM = this.bgmSource.volume;
        // Set volume
        this.bgmSource.volume = GetBGMVolume();

        return this.bgmSource;
    }

    private void FadeBGMOut(float fadeDuration)
    {
        AudioManager audioManager = GetInstance();

        float target_volume = 0;
        float current_volume = audioManager.bgmSource.volume;

        if(audioManager.bgmSource.clip == null) Debug.LogError("Error: Could not fade BGM out as BGM AudioSource has no currently playing clip.");

        // Fade out. The fade keeps the outgoing source and the manager gets an empty one, so music
        // set up next does not cut the fade off.
        StartCoroutine(FadeBGM(current_volume, target_volume, 0, fadeDuration));
        Initialize();
    }

    private void FadeBGMIn(AudioClip bgmClip, float delay, float fadeDuration)
    {
        AudioManager audioManager = GetInstance();

        // Set up AudioSource and play sound
        audioManager.GetMusicSource(bgmClip);
        audioManager.bgmSource.Play();
        
        float target_volume = GetBGMVolume();

        StartCoroutine(FadeBGM(0, target_volume, delay, fadeDuration));
    }


    private void FadeBGMIn(string bgmClip, float delay, float fadeDuration)
    {
        AudioManager audioManager = GetInstance();

        // Set up AudioSource and play sound
        audioManager.GetMusicSource(bgmClip);
        audioManager.bgmSource.Play();
        
        float target_volume = GetBGMVolume();

        StartCoroutine(FadeBGM(0, target_volume, delay, fadeDuration));
    }

    // Copied version of https://forum.unity.com/threads/faqs-how-can-i-fade-an-audio-through-script.644141/
    // Added from https://answers.unity.com/questions/1173374/set-a-delay-inside-a-coroutine.html
    private IEnumerator FadeBGM(float fadeFromVolume, float fadeToVolume, float delay, float duration)
    {
        // The source playing when the fade is started is held at the start level through the
        // delay. The ramp starts only after the delay. Once duration has passed, the loop ends
        // without setting the exact final value.
        AudioSource source = bgmSource;
        source.volume = fadeFromVolume;
        yield return new WaitForSeconds(delay);
        
        AudioManager audioManager = GetInstance();
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float durationCompleted = elapsedTime/duration;
            // Volume moves linearly from fadeFromVolume to fadeToVolume. Example: 0.5 s into a 2 s
            // fade from 0 toward 0.8 gives 0.2. It stays 0 while muted.
            float volume = Mathf.Lerp (fadeFromVolume, fadeToVolume, durationCompleted);
            
            source.volume = isMuted ? 0 : volume;

            elapsedTime += Time.deltaTime;
            // Each pass waits one frame, so each step advances by that frame's deltaTime.
            yield return 0;
        }

        // A faded-out source is no longer the manager's music, so it is removed.
        if (source != audioManager.bgmSource) Destroy(source);
    }

    public static void PlayBGM(AudioClip bgmClip, bool fade=false, float fadeDuration=2f)
    {
        AudioManager audioManager = GetInstance();

        if(fade){
            // If playing, fade out previous song and fade in new song

                if(audioManager.bgmSource.isPlaying){
                    // The fade time is split in half: the outgoing ramp takes one half, and the
                    // new track waits one half and then ramps over the other. Example: 2 s gives 1
                    // s each.
                    audioManager.FadeBGMOut(fadeDuration/2f);
                    audioManager.FadeBGMIn(bgmClip, fadeDuration/2f, fadeDuration/2f);
                }
                else{
                    // Nothing is playing, so the new track ramps at once over the full duration.
                    audioManager.FadeBGMIn(bgmClip, 0f, fadeDuration);
                }
        }

        else{
            // Set up AudioSource and play sound
            audioManager.GetMusicSource(bgmClip);
            audioManager.bgmSource.Play();
        }
    }

    public static void PlayBGM(string bgmClip, bool fade=false, float fadeDuration=2f)
    {
        AudioManager audioManager = GetInstance();

        if(fade){
            // If playing, fade out previous song and fade in new song

                if(audioManager.bgmSource.isPlaying){
                    audioManager.FadeBGMOut(fadeDuration/2f);
                    audioManager.FadeBGMIn(bgmClip, fadeDuration/2f, fadeDuration/2f);
                }
                else{
                    audioManager.FadeBGMIn(bgmClip, 0f, fadeDuration);
                }
        }

        else{
            // Set up AudioSource and play sound
            audioManager.GetMusicSource(bgmClip);
            audioManager.bgmSource.Play();
        }
    }

    public static void StopBGM(bool fade=false, float fadeDuration=2f)
    {
        AudioManager audioManager = GetInstance();

        // Nothing happens when no music is playing.
        if(audioManager.bgmSource.isPlaying){
            if(fade){
                audioManager.FadeBGMOut(fadeDuration);
            }
            else{
                audioManager.bgmSource.Stop();
            }
        }
    }

    // SFX

    /// <summary>
    /// This will copy the AudioSource to play and add it to the SFX AudioSources
    /// Some code copied from:
    ///     https://answers.unity.com/questions/603722/deleting-multiple-instances-of-a-script-in-a-scene.html
    /// </summary>
    private AudioSource GetSFXSource(AudioClip clip)
    {
        AudioManager audioManager = GetInstance();

        Transform holder = transform.Find("SFX/" + clip.name);
        
        // Each play gets its own copied source on the manager object, so overlapping plays of one
        // clip do not cut each other off.
        AudioSource sfxSource = Utility.CopyComponent(holder.GetComponent<AudioSource>(), audioManager.gameObject);

        // The template volume is scaled by the current SFX level, or by 0 when muted.
        sfxSource.volume *= GetSFXVolume();

        // The list is created on first use, which is why the mute and volume methods check it for
        // null.
        if(sfxSources == null) sfxSources = new List<AudioSource>();
        sfxSources.Add(sfxSource);

        

        return sfxSource;
    }

    private AudioSource GetSFXSource(string clip)
    {
        AudioManager audioManager = GetInstance();

        Transform holder = transform.Find("SFX/" + clip);
        
        AudioSource sfxSource = Utility.CopyComponent(holder.GetComponent<AudioSource>(), audioManager.gameObject);

        sfxSource.volume *= GetSFXVolume();

        if(sfxSources == null) sfxSources = new List<AudioSource>();
        sfxSources.Add(sfxSource);
        
        return sfxSource;
    }

    private IEnumerator RemoveSFXSource(AudioSource sfxSource){
        // The copy is destroyed once the clip has played through at its pitch.
        yield return new WaitForSeconds(sfxSource.clip.length / sfxSource.pitch);
        
        sfxSources.Remove(sfxSource);
        Destroy(sfxSource);
    }

    private IEnumerator RemoveSFXSourceFixedLength(AudioSource sfxSource, float length){
        yield return new WaitForSeconds(length);
        
        sfxSources.Remove(sfxSource);
        Destroy(sfxSource);
    }

    public static void PlaySFX(AudioClip sfxClip)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSource(sfxSource) );
    }


    public static void PlaySFX(string sfxClip)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSource(sfxSource) );
    }

    public static void PlaySFXRandomized(AudioClip sfxClip)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        // Pitch is scaled by a random factor from 0.85 up to 1.2.
        sfxSource.pitch *= Random.Range(0.85f, 1.2f);

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSource(sfxSource) );
    }

    public static void PlaySFXRandomized(string sfxClip)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        sfxSource.pitch *= Random.Range(0.85f, 1.2f);

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSource(sfxSource) );
    }

    public static void PlaySFXFixedDuration(AudioClip sfxClip, float duration, float volumeMultiplier=1f)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        // This replaces the template volume: the level is the SFX setting times the multiplier,
        // without the clip's own level.
        sfxSource.volume = GetSFXVolume() * volumeMultiplier;
        // Looping keeps the sound going for the whole duration even when the clip is shorter, and
        // the timed removal ends it.
        sfxSource.loop = true;

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSourceFixedLength(sfxSource, duration) );
    }

    public static void PlaySFXFixedDuration(string sfxClip, float duration, float volumeMultiplier=1f)
    {
        AudioManager audioManager = GetInstance();

        AudioSource sfxSource = audioManager.GetSFXSource(sfxClip);

        sfxSource.volume = GetSFXVolume() * volumeMultiplier;
        sfxSource.loop = true;

        sfxSource.Play();

        audioManager.StartCoroutine( audioManager.RemoveSFXSourceFixedLength(sfxSource, duration) );
    }

    // Sound On Off, Change Volume

    public static void DisableSoundImmediate(){
        AudioManager audioManager = GetInstance();

        // Fades and the timed removals of effect copies keep running; fades hold 0 while muted.
        if(audioManager.sfxSources != null){
            foreach(AudioSource sfxSource in audioManager.sfxSources){
                sfxSource.volume = 0;
            }
        }
        
        audioManager.bgmSource.volume = 0;

        // From here on, the volume getters return 0 until sound is enabled again.
        isMuted = true;
    }

    public static void EnableSoundImmediate(){
        AudioManager audioManager = GetInstance();

        isMuted = false;

        if(audioManager.sfxSources != null){
            foreach(AudioSource sfxSource in audioManager.sfxSources){
                sfxSource.volume = GetSFXVolume(sfxSource.clip);
            }
        }
        
        audioManager.bgmSource.volume = GetBGMVolume();
    }

    // Defaults
    public static void SetGlobalVolume(float newVolume){
        // No clamping is done, so the value is used as given.
        CurrentVolumeNormalized_BGM = newVolume;
        CurrentVolumeNormalized_SFX = newVolume;

        AdjustSoundImmediate();
    }

    public static void SetSFXVolume(float newVolume){
        CurrentVolumeNormalized_SFX = newVolume;

        AdjustSoundImmediate();
    }

    public static void SetBGMVolume(float newVolume){
        CurrentVolumeNormalized_BGM = newVolume;

        AdjustSoundImmediate();
    }

    public static void AdjustSoundImmediate(){
        AudioManager audioManager = GetInstance();

        if(audioManager.sfxSources != null){
            foreach(AudioSource sfxSource in audioManager.sfxSources){
                // Each live copy is reset to its template volume times the SFX level.
                sfxSource.volume = GetSFXVolume(sfxSource.clip);
            }
        }
        
        Debug.Log("BGM Volume: " + GetBGMVolume());
        audioManager.bgmSource.volume = GetBGMVolume();
        Debug.Log("BGM Volume is now: " + GetBGMVolume());
    }
}

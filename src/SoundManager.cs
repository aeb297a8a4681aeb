/*
 * Scene-wide audio helper that plays, stops, pauses and re-pitches sources, either given directly
 * or looked up by index in a SoundsHolder. A clip named "backgroundMusic" is faded in when played
 * and faded out when stopped, both through the Fade coroutine. Standard sounds are indexed by the
 * StandardSounds enum into one holder's array.
 */
using UnityEngine;
using System.Collections;
using System;

public class SoundManager : Singleton<SoundManager> {

    public static bool IsSoundOn = true;
	
	public SoundsHolder standardSoundsHolder;

    public void StopAudio(SoundsHolder holder, int sound)
	{
        AudioSource source = holder.sources[sound];

        // A clone of the source takes over at the same playback time and volume and fades to
        // silence over 2 seconds before destroying itself, while the original stops at once.
        if (source.clip.name.Equals("backgroundMusic"))
        {
            float volume = source.volume;

            AudioSource backgroundMusicSource = (AudioSource)Instantiate(source);

            backgroundMusicSource.volume = volume;
            backgroundMusicSource.time = source.time;
            backgroundMusicSource.Play();

            float fadingTime = 2;

            StartCoroutine(Fade(backgroundMusicSource, volume, 0, fadingTime, true));
        }

        source.Stop();
	}
	
	public void StopAudio(AudioSource source)
	{
		source.Stop();
	}
	
    public void PlayAudio(SoundsHolder holder, int sound)
	{
        AudioSource source = holder.sources[sound];

        if (source.clip.name.Equals("backgroundMusic"))
        {
            // The target volume is read before zeroing so the fade rises back to the source's own
            // setting over 3 seconds.
            float goalVolume = source.volume;
            source.volume = 0;
            float fadingTime = 3;
            StartCoroutine(Fade(source, 0, goalVolume, fadingTime, false));
        }

        source.Play();
	}
	
	public void PlayAudio(AudioSource source)
	{
		source.Play();
	}
	
	public void PauseAudio(AudioSource source)
	{
		source.Pause();
	}

    /// <summary>
    /// Enum order must match the order of standardSoundsHolder.sources, since the values are used
    /// as indices.
    /// </summary>
    public enum StandardSounds
    {
        FORWARD,
        BACK,
        NEUTRAL,
        PAGE,
        START_RACE,
        TAKEOFF,
        BLUESTUD,
        ATTACH_SUCCESS,
        BUY,
        CONGRATS_SIMPLE,
        PLAYER_HOME_BG,
        RUMBLE,
        STUD
    }
	
	public void PlayStandardAudio(StandardSounds sound)
	{
		standardSoundsHolder.sources[(int)sound].Play();
	}
	
	public void StopStandardAudio(StandardSounds sound)
	{
		if (standardSoundsHolder.sources[(int)sound].isPlaying)
		{
			standardSoundsHolder.sources[(int)sound].Stop();
			// Pitch goes back to 1 only when the sound was playing.
			standardSoundsHolder.sources[(int)sound].pitch = 1;
		}
	}

	public void SetStandardPitch(StandardSounds sound, float pitch)
	{
		standardSoundsHolder.sources[(int)sound].pitch = pitch;
	}
	
	public void SetAudioPitch(AudioSource source, float pitch)
	{
		source.pitch = pitch;
	}

    public void StopAudioFromAllObstacles()
    {
        Obstacle[] obstacles = (Obstacle[])FindObjectsOfType(typeof(Obstacle));

        foreach (Obstacle obstacle in obstacles)
            obstacle.DeactivateMe();
    }

    public void StopHovercraftFloating()
    {

        // hasInstance avoids the error that Instance logs when no hovercraft exists.
        if (!Hovercraft.hasInstance)
            return;

        StopAudio(Hovercraft.Instance.HoverCraftModelObj.sounds.sources[0]);
    }

    /// <summary>
    /// Progress grows by deltaTime/time per step, so with time 2 at 60 frames per second each step
    /// adds about 0.0083; volume is lerped until progress passes 1, and a destroyed source ends the
    /// loop early. With end set, the source is then stopped and its object destroyed.
    /// </summary>
    public IEnumerator Fade(AudioSource source, float currentVolume, float desiredVolume, float time, bool end)
    {
        float progress = 0;
        float step = 1 / time;
        
        while (progress <= 1)
        {
            progress += step * Time.deltaTime;


            if (source == null)
                break; 

            source.volume = Mathf.Lerp(currentVolume, desiredVolume, progress);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
        if (end && source != null)
        {
            source.Stop();
            if (source.gameObject != null)
                Destroy(source.gameObject);
        }
            
    }


	public override void StartMe (){}
	public override void UpdateMe (){}
	public override void RenderMe (float sizefactor){}
		
}

/*
 * Plays a named clip loaded from Resources under sounds/ProjectName/ through the main camera's
 * AudioSource, replacing its current clip; a null or empty name does nothing.
 */
using UnityEngine;

public class AudioManager : DDOLSingleton<AudioManager>
{
    public void PlayAudio(string audioName)
    {
        if (string.IsNullOrEmpty(audioName))
        {
            return;
        }
        Debug.Log("audio path = sounds/"+ GlobalControl.ProjectName + "/" + audioName);
        AudioClip clip = Resources.Load("sounds/" + GlobalControl.ProjectName + "/" + audioName) as AudioClip;
        AudioSource audio = Camera.main.GetComponent<AudioSource>();
        audio.clip = clip;
        audio.Play();
    }
}

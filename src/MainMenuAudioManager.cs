/*
 * Plays the menu click on the Canvas's AudioSource, either at normal pitch or at the lower
 * deniedPitch for refused actions.
 */
using UnityEngine;

public class MainMenuAudioManager : MonoBehaviour
{
    [Range(0, 1)]
    public float deniedPitch;

    private AudioSource audioSource;

	// Use this for initialization
	void Start ()
    {
        audioSource = GetComponent<AudioSource>();
	}
	
    public void PlayButtonClick()
    {
        // The pitch is reset on every normal click because PlayDeniedButtonClick changes the same
        // AudioSource's pitch.
        audioSource.pitch = 1;
        audioSource.Play();
    }

    public void PlayDeniedButtonClick()
    {
        audioSource.pitch = deniedPitch;
        audioSource.Play();
    }
}

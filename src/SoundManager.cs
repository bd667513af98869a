using UnityEngine;

/// <summary>
/// Plays the background music and the effects, each on its own AudioSource so muting can set the
/// two volumes apart.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource sounds;

    private AudioClip _uiTouch;
    private AudioClip _extend;
    private AudioClip _finish;

    /// <summary>
    /// Creates the "SoundManager" GameObject with both sources, starts the music and applies the
    /// saved sound state, so a game muted last time starts muted.
    /// </summary>
    public static SoundManager Create()
    {
        GameObject obj = new GameObject();
        obj.name = "SoundManager";

        SoundManager soundManager = obj.AddComponent<SoundManager>();
        soundManager.audioSource = obj.AddComponent<AudioSource>();
        soundManager.sounds = obj.AddComponent<AudioSource>();

        soundManager._uiTouch = Resources.Load<AudioClip>("Sounds/ui_touch");
        soundManager._extend = Resources.Load<AudioClip>("Sounds/extend");
        soundManager._finish = Resources.Load<AudioClip>("Sounds/finish");

        soundManager.ApplySavedSound(GameManager.instance);

        soundManager.audioSource.clip = Resources.Load<AudioClip>("Sounds/music");
        soundManager.audioSource.loop = true;
        soundManager.audioSource.Play();

        return soundManager;
    }

    /// <summary>
    /// Same volumes and toggle sprite as UIButtons.ManageSound gives for the stored state: Sound 1
    /// is full volume, 0 is silent.
    /// </summary>
    private void ApplySavedSound(GameManager gameManager)
    {
        // Without a game manager (or before its player data exists) the sound simply stays on.
        if (gameManager == null || gameManager.playerData == null)
        {
            return;
        }

        bool soundOn = gameManager.playerData.Sound != 0;
        audioSource.volume = soundOn ? 1f : 0f;
        sounds.volume = soundOn ? 1f : 0f;

        if (gameManager.toggleSound != null)
        {
            gameManager.toggleSound.sprite = soundOn ? gameManager.soundOn : gameManager.soundOff;
        }
    }

    public void PlayUITouch()
    {
        sounds.PlayOneShot(_uiTouch);
    }

    public void PlayExtendedBoxSound()
    {
        sounds.PlayOneShot(_extend);
    }

    public void PlayFinishReachedSound()
    {
        sounds.PlayOneShot(_finish);
    }
}

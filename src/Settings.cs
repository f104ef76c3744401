/*
 * Keeps the music, sound and vibration toggles in step across saved preferences, an AudioMixer and
 * paired on/off button objects. Start reads the three saved flags through PlayerPrefz, each
 * defaulting to on, and replays the matching On or Off method. That makes the mixer and the
 * buttons match the stored state. Each On/Off method also serves as a button handler: it updates
 * its field, saves the flag and swaps which button is shown.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Settings : MonoBehaviour {

    public GameObject musicButtonOn, musicButtonOff;
    public GameObject soundButtonOn, soundButtonOff;
    public GameObject vibButtonOn, vibButtonOff;

    public bool musicSetting;
    public bool soundSettings;
    public bool vibSettings;

    public AudioMixer audioMixer;

    // Use this for initialization
    private void Start() {
        // Start calls the On/Off methods instead of only reading the flags, because those calls
        // are what apply the saved volumes to the mixer when the scene loads.
        musicSetting = PlayerPrefz.GetBool("MUSIC_SETTING", true);
        soundSettings = PlayerPrefz.GetBool("SOUND_SETTING", true);
        vibSettings = PlayerPrefz.GetBool("VIBERATION_SETTING", true);

        if (musicSetting == false) {
            MusicOff();
        } else if (musicSetting == true) {
            MusicOn();
        }

        if (soundSettings == false) {
            SoundOff();
        } else if (soundSettings == true) {
            SoundOn();
        }

        if (vibSettings == false) {
            VibrationOff();
        } else if (vibSettings == true) {
            VibrationOn();
        }
    }


    /// <summary>
    /// Vibration only stores the flag and swaps the buttons; nothing in this class vibrates.
    /// </summary>
    public void VibrationOn() {
        vibSettings = true;
        PlayerPrefz.SetBool("VIBERATION_SETTING", true);
        vibButtonOn.SetActive(true);
        vibButtonOff.SetActive(false);
    }
    public void VibrationOff() {
        vibSettings = false;
        PlayerPrefz.SetBool("VIBERATION_SETTING", false);
        vibButtonOff.SetActive(true);
        vibButtonOn.SetActive(false);
    }

    public void MusicOn() {
        musicSetting = true;
        PlayerPrefz.SetBool("MUSIC_SETTING", true);
        audioMixer.SetFloat("MainMusicVolume", 0);
        musicButtonOn.SetActive(true);
        musicButtonOff.SetActive(false);
    }
    /// <summary>
    /// -80 dB is the floor of a Unity mixer and mutes the group, while 0 dB in the On methods plays
    /// it unattenuated.
    /// </summary>
    public void MusicOff() {
        musicSetting = false;
        PlayerPrefz.SetBool("MUSIC_SETTING", false);
        audioMixer.SetFloat("MainMusicVolume", -80);
        musicButtonOff.SetActive(true);
        musicButtonOn.SetActive(false);
    }

    public void SoundOn() {
        soundSettings = true;
        PlayerPrefz.SetBool("SOUND_SETTING", true);
        audioMixer.SetFloat("SfxVolume", 0);
        soundButtonOn.SetActive(true);
        soundButtonOff.SetActive(false);
    }
    public void SoundOff() {
        soundSettings = false;
        PlayerPrefz.SetBool("SOUND_SETTING", false);
        audioMixer.SetFloat("SfxVolume", -80);
        soundButtonOff.SetActive(true);
        soundButtonOn.SetActive(false);
    }

}

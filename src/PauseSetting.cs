/*
 * Keeps the music, sound and vibration toggles in saved prefs and applies them: music and sound
 * through exposed AudioMixer volumes, vibration through GameManager._instance.vibSetting. Start
 * replays the saved values through the same On/Off methods the buttons call, so mixer, game state
 * and button visuals match on load.
 */
using UnityEngine;

public class PauseSetting : MonoBehaviour
{

    public GameObject musicButtonOn;
    public GameObject musicButtonOff;
    public GameObject soundButtonOn;
    public GameObject soundButtonOff;
    public GameObject vibButtonOn;
    public GameObject vibButtonOff;

    public bool musicSetting;
    public bool soundSettings;
    public bool vibSettings;

    public UnityEngine.Audio.AudioMixer audioMixer;


    // Start is called before the first frame update
    void Start()
    {
        // Each setting defaults to on when nothing is saved.
        musicSetting = PlayerPrefz.GetBool("MUSIC_SETTING", true);
        soundSettings = PlayerPrefz.GetBool("SOUND_SETTING", true);
        vibSettings = PlayerPrefz.GetBool("VIBERATION_SETTING", true);

        if (!musicSetting)
        {
            MusicOff();
        }
        else if (musicSetting)
        {
            MusicOn();
        }

        if (!soundSettings)
        {
            SoundOff();
        }
        else if (soundSettings)
        {
            SoundOn();
        }


        if (!vibSettings)
        {
            VibrationOff();
        }
        else if (vibSettings)
        {
            VibrationOn();
        }
    }

    public void VibrationOn()
    {
        vibSettings = true;
        GameManager._instance.vibSetting = true;
        // Every toggle writes its pref at once, so Start reads it back next time.
        PlayerPrefz.SetBool("VIBERATION_SETTING", true);
        // Only the Off object is toggled; the On objects are never changed here.
        vibButtonOff.SetActive(false);
    }
    public void VibrationOff()
    {
        vibSettings = false;
        GameManager._instance.vibSetting = false;
        PlayerPrefz.SetBool("VIBERATION_SETTING", false);
        vibButtonOff.SetActive(true);
    }

    public void MusicOn()
    {
        musicSetting = true;
        PlayerPrefz.SetBool("MUSIC_SETTING", true);
        // 0 dB leaves the exposed mixer group at full level and -80 dB, the mixer's lowest
        // setting, silences it; the parameter names must match those exposed on audioMixer.
        audioMixer.SetFloat("MainMusicVolume", 0f);
        musicButtonOff.SetActive(false);
    }
    public void MusicOff()
    {
        musicSetting = false;
        PlayerPrefz.SetBool("MUSIC_SETTING", false);
        audioMixer.SetFloat("MainMusicVolume", -80f);
        musicButtonOff.SetActive(true);
    }

    public void SoundOn()
    {
        soundSettings = true;
        PlayerPrefz.SetBool("SOUND_SETTING", true);
        audioMixer.SetFloat("SfxVolume", 0f); 
        soundButtonOff.SetActive(false);
    }
    public void SoundOff()
    {
        soundSettings = false;
        PlayerPrefz.SetBool("SOUND_SETTING", false);
        audioMixer.SetFloat("SfxVolume", -80f);
        soundButtonOff.SetActive(true);
    }
}

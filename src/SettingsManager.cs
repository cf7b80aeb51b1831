/*
 * Stores sound and music volumes in PlayerPrefs. It loads them once in Awake, then each frame
 * takes them from the sliders and applies them to the audio sources.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

  #region SingletoN

  static SettingsManager instance;
  public static SettingsManager Instance {
    get {
      if (instance == null) { 
        instance = FindObjectOfType<SettingsManager>();
        if (instance == null) {
          // With no SettingsManager in the scene, a new GameObject carrying one is created, so
          // Instance returns a component even when none was placed.
          instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
        }
      }
      return instance;
    }
  }

  #endregion

  [Header("GUI")]
  public Slider soundSlider;
  public Slider musicSlider;

  [Header("Sounds")]
  public AudioSource[] soundEffects;
  public AudioSource music;
  public float soundVolume = 1;
  public float musicVolume = 1;

  void Awake() {
    LoadPlayerPrefs();
  }

  void Update() {
    // The sliders, where assigned, hold the current values, which are written to PlayerPrefs every frame.
    if (soundSlider != null) soundVolume = soundSlider.value;
    if (musicSlider != null) musicVolume = musicSlider.value;
    // Every sound effect source gets the same volume.
    foreach (AudioSource s in soundEffects) s.volume = soundVolume;
    if (music != null) music.volume = musicVolume;

    PlayerPrefs.SetFloat("soundVolume", soundVolume);
    PlayerPrefs.SetFloat("musicVolume", musicVolume);
  }

  void LoadPlayerPrefs() {
    // Missing keys default to full volume (1). The sliders are then set to the stored values, so
    // the first Update does not overwrite them with the sliders' own starting values.
    soundVolume = PlayerPrefs.GetFloat("soundVolume", 1);
    musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);

    if (soundSlider != null) soundSlider.value = soundVolume;
    if (musicSlider != null) musicSlider.value = musicVolume;
  }
}

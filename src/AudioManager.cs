/*
 * Keeps the sound-effect and music volumes in step between the UI sliders, the saved settings in
 * Game.instance.progressData and the audio output. Start loads the saved values into whichever
 * sliders are assigned, then calls SetVolumes and SetMusicVolume. Those read the in-game sliders
 * back, mirror them to the menu sliders and save them. Each frame, Update applies the SFX volume
 * (or zero when muted) to AudioListener, while the music source gets its own volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
		public AudioSource[] sources;
		public AudioSource music;
		public float[] startVolumes;
		private float value;
		public float volumeSFX;
		public float volumeMusic;
		public Slider sliderSFX;
		public Slider sliderMusic;
		public Slider sliderSFXMenu;
		public Slider sliderMusicMenu;

		public static AudioManager instance;
		public bool mute;

		// Use this for initialization
		void Awake ()
		{
				instance = this;
				// The listener stays silent from Awake until the first Update applies the volume
				// loaded in Start.
				AudioListener.volume = 0;
		}

		void Start ()
		{
				// The sliders are set from the saved settings before SetVolumes runs, because
				// SetVolumes reads sliderSFX back and would otherwise save the slider's default
				// value.
				volumeSFX = Game.instance.progressData.settings.audioSoundsVolume;
				volumeMusic = Game.instance.progressData.settings.audioMusicVolume;
				if (sliderSFX) {
						sliderSFX.value = volumeSFX;
				}
				if (sliderSFXMenu) {
						sliderSFXMenu.value = volumeSFX;
				}
				if (sliderMusic) {
						sliderMusic.value = volumeMusic;
				}
				if (sliderMusicMenu) {
						sliderMusicMenu.value = volumeMusic;
				}
				mute = Game.instance.progressData.settings.mute;

				SetVolumes ();
				SetMusicVolume ();

		}

		void Update ()
		{
				// The SFX volume drives the global listener every frame, so it also scales the
				// music source on top of its own volume; mute silences both.
				AudioListener.volume = mute ? 0 : volumeSFX;
		}

		public void Mute ()
		{
				Game.instance.progressData.settings.mute = true;
				mute = Game.instance.progressData.settings.mute;

				SetVolumes ();
				SetMusicVolume ();
		}

		public void UnMute ()
		{
				Game.instance.progressData.settings.mute = false;
				mute = Game.instance.progressData.settings.mute;

				SetVolumes ();
				SetMusicVolume ();
		}

		public void SetVolumes ()
		{
				if (sliderSFX) {
						volumeSFX = sliderSFX.value;
				}

				if (sliderSFXMenu) {
						sliderSFXMenu.value = volumeSFX;
				}

				Game.instance.progressData.settings.audioSoundsVolume = volumeSFX;
		}

		public void SetMusicVolume ()
		{
				if (sliderMusic) {
						volumeMusic = sliderMusic.value;
				}

				// The menu slider is only mirrored from the value, as in SetVolumes.
				if (sliderMusicMenu) {
						sliderMusicMenu.value = volumeMusic;
				}

				// When no music source is assigned, it is looked up by the object name
				// "main_audio". If no such object exists, the volume is still saved but applied to
				// nothing.
				if (!music && GameObject.Find ("main_audio")) {
						music = GameObject.Find ("main_audio").audio;
				}

				Game.instance.progressData.settings.audioMusicVolume = volumeMusic;

				if (!music)
						return;
				music.volume = volumeMusic;		
		}

		/// <summary>
		/// This reads sliderSFXMenu without a null check, unlike the checked sliders in SetVolumes,
		/// so it needs that slider assigned.
		/// </summary>
		public void SetVolumesMenu ()
		{
				volumeSFX = sliderSFXMenu.value;
				Game.instance.progressData.settings.audioSoundsVolume = volumeSFX;
				sliderSFXMenu.value = volumeSFX;
		}

		/// <summary>
		/// Saves the value and applies it to the music source.
		/// </summary>
		public void SetMusicVolumeMenu ()
		{
				volumeMusic = sliderMusicMenu.value;
				Game.instance.progressData.settings.audioMusicVolume = volumeMusic;
				sliderMusicMenu.value = volumeMusic;

				if (!music && GameObject.Find ("main_audio")) {
						music = GameObject.Find ("main_audio").audio;
				}
				if (!music)
						return;
				music.volume = volumeMusic;
		}
}

/*
 * Links the music and sound sliders to the saved volumes through an inverted scale, where the
 * slider value is 1 minus the volume. Init pushes the saved values to the sliders and the
 * AudioManager. Each change handler writes the new volume to both the settings and the
 * AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel {
	public Slider musicSlider;
	public Slider soundSlider;

	public override void Init() {
		base.Init ();

		SettingDataParam sd = SingletonBase<SettingData>.Instance.settingData;
		// Inverted mapping: a saved volume of 0.3 puts the slider at 0.7, and a slider at 0 means
		// full volume.
		musicSlider.value = 1 - sd.musicVol;
		soundSlider.value = 1 - sd.soundVol;

		AudioManager.Instance.MusicVolume = sd.musicVol;
		AudioManager.Instance.SoundVolume = sd.soundVol;
	}

    public override void Show()
    {
		base.Show ();

		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.SettingPanel_Show, null);

		CollectInfoEvent.SendEvent(EventType.Ui_Setting);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void OnCloseBtnClick(){
		Hide ();
		AudioManager.Instance.PlaySound (SoundName.Click);
	}

	public void MusicVolChange(){
		SettingDataParam sd = SingletonBase<SettingData>.Instance.settingData;
		// Reverses the Init mapping, so a slider at 0.7 stores and plays at volume 0.3.
		float volume = 1 - musicSlider.value;
		sd.musicVol = volume;
		AudioManager.Instance.MusicVolume = volume;
	}

	public void SoundVolChange(){
		SettingDataParam sd = SingletonBase<SettingData>.Instance.settingData;
		float volume = 1 - soundSlider.value;
		sd.soundVol = volume;
		AudioManager.Instance.SoundVolume = volume;
	}

}

/*
 * Settings panel whose two sliders mirror and set AudioManager's effect and music volumes. Awake
 * finds the children by name before OnEnable reads them. OnEnable refreshes the slider values on
 * each open. Start wires the listeners, and OnDisable saves the volumes on close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class SettingsPanel : PanelBase
{
    private Button CloseBtn;
    private Slider EffectVolumeSlider;
    private Slider MusicVolumeSlider;  

    private void Awake()
    {
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        EffectVolumeSlider = transform.Find("EffectVolumeSlider").GetComponent<Slider>();
        MusicVolumeSlider = transform.Find("MusicVolumeSlider").GetComponent<Slider>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // On the first open this runs before Start adds the listeners, so these assignments call
        // no volume setters.
        EffectVolumeSlider.value = AudioManager.Instance.effectVolume;
        MusicVolumeSlider.value = AudioManager.Instance.musicVolume;
    }

    private void Start()
    {
        Util.AddScaleEffect(CloseBtn);

        CloseBtn.onClick.AddListener(() =>
        {
            // Closing disables the panel, which triggers the OnDisable save.
            BaseManager<PanelManager>.Instance.Close(PanelName.SettingsPanel);
        });     
    
        EffectVolumeSlider.onValueChanged.AddListener((float value) =>
        {
            AudioManager.Instance.SetEffectVolume(value);
        });
        MusicVolumeSlider.onValueChanged.AddListener((float value) =>
        {
            AudioManager.Instance.SetMusicVolume(value);
        });
    }

    private void OnDisable()
    {
        AudioManager.Instance.SaveVolume();
    }

}

/*
 * Shows and edits the sound options and starts a cloud save or load. Each toggle handler writes
 * the option, saves, and mutes or unmutes the matching sound channel; a value equal to the stored
 * one returns early without saving. The cloud frames are hidden once a save or load starts and
 * reappear on the next OnEnter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILobbyOptionPage : UILobbyPage
{
    public Image ImageBG;
    public Toggle ToggleBGMOn;
    public Toggle ToggleBGMOff;
    public Toggle ToggleSFXOn;
    public Toggle ToggleSFXOff;
    public Image ImageSaveFrame;
    public Image ImageLoadFrame;

    public override void OnEnter()
    {
        // Only the "On" toggles are set from the saved flags.
        ToggleBGMOn.isOn = GameManager.GameData.optionData.isBGM;
        ToggleSFXOn.isOn = GameManager.GameData.optionData.isSFX;
        SetCloudButtonEnable(true);
    }

    public void OnToggleBGM(bool isOn)
    {
        if(GameManager.GameData.optionData.isBGM == isOn)
        {
            return;
        }

        GameManager.GameData.optionData.isBGM = isOn;
        GameManager.GameData.SaveData();
        // Mute is the inverse of the enabled flag.
        SoundManager.Instance.SetBGMMute(!GameManager.GameData.optionData.isBGM);
    }

    public void OnToggleSFX(bool isOn)
    {
        if (GameManager.GameData.optionData.isSFX == isOn)
        {
            return;
        }

        GameManager.GameData.optionData.isSFX = isOn;
        GameManager.GameData.SaveData();
        // Mute is the inverse of the enabled flag.
        SoundManager.Instance.SetSoundMute(!GameManager.GameData.optionData.isSFX);
    }

    public void OnCloudSave()
    {
        GameCenter.Instance.SaveToCloud();
        SetCloudButtonEnable(false);
    }

    public void OnCloudLoad()
    {
        GameCenter.Instance.LoadFromCloud();
        SetCloudButtonEnable(false);
    }

    public void SetCloudButtonEnable(bool isEnable)
    {
        // Only the frame images' enabled flag changes.
        ImageSaveFrame.enabled = isEnable;
        ImageLoadFrame.enabled = isEnable;
    }
}

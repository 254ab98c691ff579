/*
 * Drives the lobby from a fresh launch or a restart. On launch the Loading scene fades its logo in
 * and hands over to Game, and the lobby fills from saved or default data. Lobby commands change
 * the user data, the PlayerPrefs JSON, the audio sources and the page layout. StartGame(keepPrefs:
 * true) restarts while keeping PlayerPrefs, which is how persistence is checked.
 */
using GameDataEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
    static UILobby Lobby => UIManager.Instance.Lobby;

    [Fact]
    public void LaunchFadesTheLogoActivatesTheGameAndFillsTheLobby()
    {
        TestGame.Fresh();
        // LoadScene activates Loading at once; the handover to Game comes later, between the 1 and
        // 1.7 second marks checked below.
        SceneManager.LoadScene("Loading");
        var logo = Object.FindObjectOfType<UILoadingManager>().image_CompanyLogo;
        Engine.Run(1f);
        Assert.InRange(logo.color.a, 0.95f, 1f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Engine.Run(0.7f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Engine.Run(3);

        // With empty prefs the player starts on the defaults checked below.
        Assert.Equal(5, SoundManager.Instance.clipDic.Count);
        Assert.Equal("TRON", Lobby.TitlePage.InputName.text);
        Assert.Equal("0", Lobby.TitlePage.TextBestScore.text);
        Assert.Equal("0", Lobby.TextGold.text);
        var user = GameManager.UserData;
        Assert.Equal(new[] { "skin1" }, user.skinList);
        Assert.Equal("skin1", user.equipSkin);
        Assert.True(user.isAds && GameManager.GameData.optionData.isBGM && GameManager.GameData.optionData.isSFX);
        Assert.Contains("TRON", PlayerPrefs.GetString(GameData.KEY_USER));
        Assert.True(AdsManager.Instance.AdmobAds.IsBannerShown);
        Assert.False(Social.localUser.authenticated);
        Assert.NotEmpty(StageManager.Instance.FoodList);
        Assert.Equal(8, StageManager.Instance.UnitList.Count);
        Assert.True(SoundManager.audioSourceBGM.isPlaying);
        // Within five more seconds the SoundManager prints that it plays a clip.
        Assert.Contains("[sound] SoundManager plays", TestGame.Output(() => Engine.Run(5)));
    }

    [Fact]
    public void ProgressComesBackAfterARestart()
    {
        TestGame.StartGame();
        TestGame.Run("name Ace", "options", "bgm off");

        // Restarts with the saved prefs; one second lets the launch finish before the lobby is
        // read.
        TestGame.StartGame(keepPrefs: true);
        Engine.Run(1);
        Assert.Equal("Ace", Lobby.TitlePage.InputName.text);
        Assert.True(SoundManager.audioSourceBGM.mute);
        TestGame.Run("options");
        Assert.False(Lobby.OptionPage.ToggleBGMOn.isOn);
    }

    [Fact]
    public void NicknameIsStoredAndSaved()
    {
        TestGame.StartGame();
        TestGame.Run("name Ace");
        Assert.Equal("Ace", GameManager.UserData.NickName);
        // The name is stored as a quoted JSON string in the user record.
        Assert.Contains("\"Ace\"", PlayerPrefs.GetString(GameData.KEY_USER));
    }

    [Fact]
    public void PagesSlideInAndEscapeReturnsToTheTitle()
    {
        TestGame.StartGame();
        TestGame.Run("skins");
        // Half a second lets the slide finish: the skin page rests at the origin and the title
        // page is deactivated.
        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, Lobby.SkinPage.transform.localPosition);
        Assert.False(Lobby.TitlePage.gameObject.activeSelf);
        TestGame.Run("back");
        Engine.Run(0.5f);
        Assert.Same(Lobby.TitlePage, Lobby.LobbyPage);
        Assert.True(Lobby.TitlePage.gameObject.activeSelf);
        Assert.False(Lobby.SkinPage.gameObject.activeSelf);
        // Going back leaves the skin page 1280 below, compared to two decimal places because the
        // slide ends on a float.
        Assert.Equal(-1280f, Lobby.SkinPage.transform.localPosition.y, 2);
    }

    [Fact]
    public void OptionTogglesStoreTheOptionAndMuteTheSources()
    {
        TestGame.StartGame();
        TestGame.Run("options", "bgm off", "sfx off");
        Assert.True(SoundManager.audioSourceBGM.mute);
        Assert.True(SoundManager.audioSourceOneShot.mute);
        Assert.Contains("\"isBGM\":false", PlayerPrefs.GetString(GameData.KEY_OPTION));
    }

    [Fact]
    public void RateShareAndFacebookOpenTheirPages()
    {
        TestGame.StartGame();
        // OnLobby rereads the flag, so the rate button shows only once the flag is set.
        GameManager.UserData.isRate = true;
        UIManager.Instance.OnLobby();
        Assert.True(Lobby.GoRate.activeSelf);
        string printed = TestGame.Output(() => TestGame.Run("rate", "share", "facebook"));
        Assert.Contains("[open url] https://store.example/apps/details?id=com.example.tronio", printed);
        Assert.Contains("[share sheet] Share", printed);
        Assert.Contains("[open url] https://social.example/contact.studio/", printed);
        // Clicking rate stores isRateClick, and the next OnLobby then hides the rate button.
        Assert.Contains("\"isRateClick\":true", PlayerPrefs.GetString(GameData.KEY_USER));
        UIManager.Instance.OnLobby();
        Assert.False(Lobby.GoRate.activeSelf);
    }
}

using UnityEngine;
using GameDataEditor;

public enum GameState
{
    Lobby,
    Stage,
    End
}

public class GameManager : SingletonMono<GameManager> 
{
    public bool IsDestroyData; 
	public int FoodScore; // 기본 FoodScore
    public ColorData ColorData; // 색상 데이터
    public float DiscusSpeed; // 원반 이동 속도
    public float DiscusDistance; // 원반 사이 간격
    public float MinimumDiscusSize; // 원반 최소 크기
    public float MaximumDiscusSize; // 원반 최대 크기
    public float MinimumCameraFOV; // 최소 FOV;
    public float MaximumCameraFOV; // 최대 FOV;
    public float MaximumScoreVariation; // 점수에 따른 최대 변화 지점
    public float AngleDiffEasy; // 해당 타겟 체크 
    public float AngleDiffNormal; // 해당 타겟 체크 
    public float AngleDiffHard; // 해당 타겟 체크 
    public float AttackDelayMinEasy; // 공격 딜레이
    public float AttackDelayMaxEasy; // 공격 딜레이
    public float AttackDelayMinNormal; // 공격 딜레이
    public float AttackDelayMaxNormal; // 공격 딜레이
    public float AttackDelayMinHard; // 공격 딜레이
    public float AttackDelayMaxHard; // 공격 딜레이
    [HideInInspector] public float DiscusSizeRatio; // 원반 크기비
    [HideInInspector] public float CameraFOVRatio; // 카메라 FOV 비
    [HideInInspector] public bool IsBigStart; // 빅 스타트 구매
    public GameState GameState = GameState.Lobby;
    public int VideoAdsEndScore; // 광고 실행 점수
    private int VideoAdsEndCount = 0; // 광고 실행 카운트

	public static GameData GameData
    {
        get
        {
			return gameData;
        }
    }
    public static UserData UserData
    {
        get
        {
			return gameData.userData;
        }
        set
        {
			gameData.userData = value;
        }
    }
	
    private static GameData gameData = new GameData(); // 게임 데이터

    // Start is called before the first frame update
    void Start()
    {
        // Prefs are wiped before LoadData, so the load starts from empty storage.
        if (IsDestroyData)  // 테스팅 용도 Player Pref 모두 없애기
            PlayerPrefs.DeleteAll();

        GDEDataManager.Init("gde_data");
        gameData.LoadData();
        // Saved only when Initialization reports true, so the defaults it fills in get stored.
        if(gameData.Initialization() == true)
            gameData.SaveData();
        
        // Size and FOV per score point. For example, size 2 over variation 100 gives 0.02. A
        // variation of 0 gives infinity or NaN.
        DiscusSizeRatio = MaximumDiscusSize / MaximumScoreVariation;
        CameraFOVRatio = MaximumCameraFOV / MaximumScoreVariation;                

        GameCenter.Instance.OnStart();

        OnEnter();
    }

    public void OnEnter()
    {
        GameState = GameState.Lobby;
        StageManager.Instance.OnEnter();
        OnLobby();

        // sound init
        SoundManager.Instance.SetBGMMute(!GameData.optionData.isBGM);
        SoundManager.Instance.SetSoundMute(!GameData.optionData.isSFX);
        SoundManager.Instance.SetSoundVolume(0.4f);
        SoundManager.Instance.OnBGMRandomPlay("A_Stranger_Thing", "Wild_Pogo", "Santorini_2");

        // The banner shows only while ads have not been bought off.
        if (UserData.isAds == true)
            AdsManager.Instance.AdmobAds.ShowBannerAd();
        else
            AdsManager.Instance.AdmobAds.HideBannerAd();
    }

    public void OnLobby()
    {
        GameState = GameState.Lobby;
        UIManager.Instance.OnLobby();
        StageManager.Instance.OnLobby();     
    }
    
    public void OnStage()
    {
        GameState = GameState.Stage;
        UIManager.Instance.OnStage();
        StageManager.Instance.OnStage();

        AdsManager.Instance.AdmobAds.HideBannerAd();
    }

    public void OnEnd()
    {
        GameState = GameState.End;
        StageManager.Instance.OnSaveCharacterData();
        GameCenter.Instance.OnPostBestScore();
        UIManager.Instance.OnEnd();
        StageManager.Instance.OnEnd();

        if (UserData.isAds == true)
            AdsManager.Instance.AdmobAds.ShowBannerAd();

        if (UserData.isAds == true && IsBigStart == false)
        {            
            // The counter increments on every qualifying end before the score test. A third end,
            // or lastScore at or above VideoAdsEndScore, shows the video and resets the counter.
            if (++VideoAdsEndCount >= 3 || UserData.lastScore >= VideoAdsEndScore)
            {
                VideoAdsEndCount = 0;
                AdsManager.Instance.ShowVideoAds();
            }
        }

        // Cleared after the ad check, so only the run started by the reward skips the video.
        IsBigStart = false;

        if (UserData.isRateClick == false && UserData.isRate == false)
        {
            // Counted only while the player has neither rated nor been flagged. The tenth end sets
            // isRate, and only then is data saved.
            if (++UserData.ratePlayCount >= 10)
            {
                UserData.isRate = true;
                GameData.SaveData();
            }
        }
    }

    public void OnCallbackRewardedBigStart()
    {
        IsBigStart = true;
        // The flag is set before OnStage, so OnEnd of this run sees it.
        OnStage();
    }

    public void OnCallbackRewardedDoubleCoin()
    {
        // For example, 5 kills and score 30 give (50 + 30) × 2 = 160 coins.
        UserData.coin += (UserData.lastKill * 10 + UserData.lastScore) * 2;
        GameData.SaveData();
        OnLobby();
    }
}

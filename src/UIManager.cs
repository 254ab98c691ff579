/*
 * Switches between the lobby, stage and end screens by activating exactly one of the three panels.
 * It also refreshes the stage scoreboards from StageManager's UnitList whenever asked, which
 * StageManager does once a second during a round.
 */
using DG.Tweening;
using UnityEngine;

public class UIManager : SingletonMono<UIManager>
{
    public UILobby          Lobby;
    public UIStage          Stage;
    public UIEnd            End;

    public UnityEngine.U2D.SpriteAtlas SpriteAtlas;

    public void OnStage()
    {
        Lobby.gameObject.SetActive(false);
        Stage.gameObject.SetActive(true);
        End.gameObject.SetActive(false);
    }
    public void OnLobby()
    {
        Lobby.gameObject.SetActive(true);
        Stage.gameObject.SetActive(false);
        End.gameObject.SetActive(false);

        Lobby.OnEnter();
    }
    public void OnEnd()
    {
        Lobby.gameObject.SetActive(false);
        Stage.gameObject.SetActive(false);
        End.gameObject.SetActive(true);
        End.OnEnter();
    }

    public void OnRenewalScoreBoard()
    {
        Stage.ScoreBoard.OnRenewalScoreBoard(StageManager.Instance.UnitList);
    }

    public void OnRenewalMyScoreBoard()
    {
        // After StageManager's sort, UnitList order is rank order, so the player's index plus one
        // is its rank, or 0 when no UnitCharacter is listed.
        var rank = StageManager.Instance.UnitList.FindIndex(a => a is UnitCharacter);
        Stage.MyScoreBoard.OnRenewalMyScoreBoard(StageManager.Instance.Character, rank + 1);
    }
}

/*
 * Shows a rank supplied by the caller, next to the given character's kill count and current score.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyScoreBoard : MonoBehaviour
{
    public Text TextRank;
    public Text TextKill;
    public Text TextScore;

    public void OnRenewalMyScoreBoard(UnitCharacter unit, int rank)
    {
        TextRank.text = rank.ToString();
        TextKill.text = unit.Kill.ToString();
        TextScore.text = unit.CurScore.ToString();
    }
}

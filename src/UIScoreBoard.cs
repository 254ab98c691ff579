/*
 * Fills a five-row leaderboard from the front of the given unit list, in list order. Each row
 * shows the rank, nickname and score; character units are tinted green and all others white. Rows
 * without a unit are blanked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScoreBoard : MonoBehaviour
{
    public Text[] TextName;
    public Text[] TextScore;

    public void OnRenewalScoreBoard(List<BaseUnit> unitList)
    {
        // The row count is fixed at five, so both text arrays need at least five entries.
        for (int i = 0; i < 5; ++i)
        {
            if (Util.OutOfRange(i, unitList))
            {
                TextName[i].text = string.Empty;
                TextScore[i].text = string.Empty;
                continue;
            }

            if(unitList[i] is UnitCharacter)
            {
                TextName[i].color = Color.green;
            }
            else
            {
                TextName[i].color = Color.white;
            }

            // Ranks are 1-based: index 0 reads "1. name".
            TextName[i].text = string.Format("{0}. {1}", i+1,unitList[i].NickName);
            TextScore[i].text = unitList[i].CurScore.ToString();
        }
    }
}

/*
 * Fills skin frames from the skin data by index. A frame whose index Util.OutOfRange reports as
 * outside the data count is deactivated instead of filled.
 */
using UnityEngine;
using GameDataEditor;

public class UILobbySkinPage : UILobbyPage
{
    public UISkinFrame[] Frames;

    public override void OnEnter()
    {
        base.OnEnter();

        var list = GDEDataManager.GetAllItems<GDESkinData>();

        for (int i = 0; i < Mathf.Max(Frames.Length, list.Count); ++i)
        {
            if(Util.OutOfRange(i, list.Count))
            {
                Frames[i].gameObject.SetActive(false);
                continue;
            }

            Frames[i].OnEnter(list[i]);
        }
    }
}

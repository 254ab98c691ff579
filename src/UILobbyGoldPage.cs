/*
 * Gives each gold frame the shop entry at the same index, so the shop data needs at least as many
 * entries as there are frames.
 */
using UnityEngine;
using GameDataEditor;


public class UILobbyGoldPage : UILobbyPage
{
    public UIGoldFrame[] Frames;

    public override void OnEnter()
    {
        base.OnEnter();

        var list = GDEDataManager.GetAllItems<GDEShopData>();

        for (int i = 0; i < Frames.Length; ++i)
        {
            Frames[i].OnEnter(list[i]);
        }
    }
}

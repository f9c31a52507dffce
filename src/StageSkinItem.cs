/*
 * Selecting this stage skin has the main controller prepare its SkinPrefab.
 */
using UnityEngine;

public class StageSkinItem : GameSkinItemBase
{
    void OnSkinItemSelected(SkinItem item)
    {
        MainGameController.Instance.PrepareStage(SkinPrefab);
    }

    void OnSkinItemUnselected(SkinItem item)
    {
    }
}

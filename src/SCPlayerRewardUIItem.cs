using IxvoVia.PlayerRewards;

/// <summary>
/// Player reward UI item.
/// </summary>
public class SCPlayerRewardUIItem : PlayerRewardUIItem
{
    /// <summary>
    /// Sets the content.
    /// </summary>
    /// <param name="a_itemData">A item data.</param>
    public override void SetContent(GCGameItemBase.BundledItemData a_itemData)
    {
        base.SetContent(a_itemData);

        // The bundled data only carries an ID, so the display name is looked up from the game item
        // config.
        GCGameItemBase itemConfig = GameManager.Instance.GameItemConfig.GetItemData(a_itemData.ItemID);
        // A null config for an unknown ID would throw here, after the base content is already set.
        TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_itemNameText, itemConfig.Name, TMP_FONT_STYLE.BLACK_OUTLINE);
    }
}

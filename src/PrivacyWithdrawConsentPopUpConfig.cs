/*
 * Extends the popup configuration with a sprite for a reward item.
 */
using IxvoVia.PopupManager;
using UnityEngine;

public class PrivacyWithdrawConsentPopUpConfig : PopUpConfig
{
    public Sprite m_rewardItemSprite;
}

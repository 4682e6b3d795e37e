using UnityEngine;

/// <summary>
/// The shop's first sub-screen: the menu whose buttons lead to the medal, booster, starter-pack
/// and slot-extension screens.
/// </summary>
public class UIShopMenu : UIBase
{
    public override void UpdateUI()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, true, SYSTEM_STRING.SHOP, true);
    }
}

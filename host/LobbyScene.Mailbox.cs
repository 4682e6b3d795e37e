// The mailbox: the UIMailBox screen and the UIPopupMailBox popup (each a scroll view, a grid and a
// row prefab), the card a mail brings (UIPopupGetMailCard), the card detail and the mail detail.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the mailbox UI under root: the UIMailBox screen and the UIMailBox popup, each
        /// with a vertical mail list, a row template and a take-all control; the popup that shows
        /// the cards a mail brings; the card detail popup; and the mail detail popup. Both mail
        /// lists are built by MailList and observe the same four notifications through ObserveMail.
        /// Rows post TAKE_MAILBOX and SHOW_MAILBOX_INFO, and the icon's held gesture posts
        /// SHOW_MAIL through a Test component. Each template goes under its own inactive "Prefabs"
        /// holder, created by MailPrefabs, so it stays hidden.
        /// </summary>
        static partial void BuildMailbox(GameObject root)
        {
            // SCENE_TYPE names no mailbox screen; it takes UIMyInfo's place.
            UIMailBox screen = Screen<UIMailBox>(root, SCENE_TYPE.UIMyInfo);
            // MailList returns the row template and fills the screen's grid and scrollView through
            // its out parameters.
            screen.prefabItemList = MailList(screen.gameObject, out screen.grid, out screen.scrollView);
            // The screen's TakeAll is a plain button posting TAK_ALLMAIL with "0".
            Button(screen.gameObject, "TakeAll", NOTIFICATION.TAK_ALLMAIL, "0");
            ObserveMail(screen);

            UIPopupMailBox popup = Popup<UIPopupMailBox>(root);
            popup.prefabItemList = MailList(popup.gameObject, out popup.grid, out popup.scrollView);
            // The popup's TakeAll uses UITakeAllMailBox instead, with the same event and parameter
            // and a reference back to the popup; it gets only a collider.
            UITakeAllMailBox takeAll = Add<UITakeAllMailBox>(popup.gameObject, "TakeAll");
            takeAll.gameObject.AddComponent<BoxCollider>();
            takeAll.mailBox = popup;
            takeAll.m_EventName = NOTIFICATION.TAK_ALLMAIL;
            takeAll.m_EventParam = "0";
            ObserveMail(popup);
            CloseButton(popup);

            UIPopupGetMailCard getCard = Popup<UIPopupGetMailCard>(root);
            getCard.labelDesc = Add<UILabel>(getCard.gameObject, "Desc");
            getCard.labelCardName = Add<UILabel>(getCard.gameObject, "CardName");
            getCard.labelType = Add<UILabel>(getCard.gameObject, "Type");
            getCard.labelLevel = Add<UILabel>(getCard.gameObject, "Level");
            getCard.grid = Add<UIGrid>(getCard.gameObject, "Grid");
            // The card template is a button posting OPEN_DETAIL_POPUP, put under its own hidden
            // holder, with a UITexture and ImageLoader added to the same object.
            getCard.prefabItem = Button(MailPrefabs(getCard.gameObject), "Card", NOTIFICATION.OPEN_DETAIL_POPUP, null);
            getCard.prefabItem.AddComponent<UITexture>();
            getCard.prefabItem.AddComponent<ImageLoader>();
            Observe(getCard, NOTIFICATION.OPEN_DETAIL_POPUP, "_OnOpenDetailPopup");
            CloseButton(getCard);

            UIPopupCardDetail detail = Popup<UIPopupCardDetail>(root);
            detail.labelName = Add<UILabel>(detail.gameObject, "Name");
            detail.labelType = Add<UILabel>(detail.gameObject, "Type");
            detail.labelLevel = Add<UILabel>(detail.gameObject, "Level");
            detail.gradeCtrl = Add<GradeCtrl>(detail.gameObject, "Grade");
            // Unlike the login row's grade, this one gets a UIGrid and five plain child objects,
            // each drawing the "star" sprite.
            detail.gradeCtrl.grid = detail.gradeCtrl.gameObject.AddComponent<UIGrid>();
            detail.gradeCtrl.stars = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                detail.gradeCtrl.stars[i] = Child(detail.gradeCtrl.gameObject, "Star" + i);
                detail.gradeCtrl.stars[i].AddComponent<UISprite>().spriteName = "star";
            }
            detail.texCardImage = Add<ImageLoader>(detail.gameObject, "Image");
            detail.texCardImage.gameObject.AddComponent<UITexture>();
            CloseButton(detail);

            UIPopupAncDetail anc = Popup<UIPopupAncDetail>(root);
            anc.labelTitle = Add<UILabel>(anc.gameObject, "Title");
            anc.labelDesc = Add<UILabel>(anc.gameObject, "Desc");
            anc.labelAmount = Add<UILabel>(anc.gameObject, "Amount");
            // The mail detail popup's icon is built by MailIcon on an "Icon" child, the same shape
            // as a mail row's icon.
            anc.icon = MailIcon(Child(anc.gameObject, "Icon"));
            CloseButton(anc);
        }

        /// <summary>
        /// The scroll view with its grid, and the row prefab: the mail text, its icon (click: the
        /// detail; held: the mail shown, by Test) and the take button.
        /// </summary>
        static GameObject MailList(GameObject parent, out UIGrid grid, out UIScrollView scrollView)
        {
            // Both the scroll view and the grid run vertically, with rows 120 units apart.
            scrollView = Add<UIScrollView>(parent, "ScrollView");
            scrollView.movement = UIScrollView.Movement.Vertical;
            grid = Add<UIGrid>(scrollView.gameObject, "Grid");
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.cellHeight = 120f;

            // MailPrefabs makes a fresh hidden holder on each call, so the screen and the popup
            // each own a separate row template.
            GameObject row = Child(MailPrefabs(parent), "MailItem");
            UIItemMailBox item = row.AddComponent<UIItemMailBox>();
            item.labelMsg = Add<UILabel>(row, "Message");
            // A tap on the icon posts SHOW_MAILBOX_INFO through the UIButtonClick that Button
            // adds. The Test component on the same object holds SHOW_MAIL with "0", that click
            // component and the row.
            GameObject iconObj = Button(row, "Icon", NOTIFICATION.SHOW_MAILBOX_INFO, null);
            item.icon = MailIcon(iconObj);
            Test hold = iconObj.AddComponent<Test>();
            hold.m_EventName = NOTIFICATION.SHOW_MAIL;
            hold.m_EventParam = "0";
            hold.uiBtnClick = iconObj.GetComponent<UIButtonClick>();
            hold.uiMailBox = item;
            // The Take button posts TAKE_MAILBOX, and ObserveMail routes it to _OnTakeMail.
            Button(row, "Take", NOTIFICATION.TAKE_MAILBOX, null);
            return row;
        }

        /// <summary>An item's sprite or a card's thumbnail.</summary>
        static UIItemMSReward MailIcon(GameObject go)
        {
            // The target object itself gets the UIItemMSReward, with a sprite child and a texture
            // child but no name label, unlike RewardIcon.
            UIItemMSReward icon = go.AddComponent<UIItemMSReward>();
            icon.sprItemIcon = Add<UISprite>(go, "Sprite");
            icon.imgLoader = Add<ImageLoader>(go, "Texture");
            icon.imgLoader.gameObject.AddComponent<UITexture>();
            return icon;
        }

        static void ObserveMail(MonoBehaviour target)
        {
            // Four notification and handler pairs, the same for both targets, so the screen and
            // the popup must each define all four handlers.
            Observe(target, NOTIFICATION.TAKE_MAILBOX, "_OnTakeMail", NOTIFICATION.TAK_ALLMAIL, "_OnTakeAllMail",
                NOTIFICATION.SHOW_MAIL, "_OnShowMail", NOTIFICATION.SHOW_MAILBOX_INFO, "_OnMail");
        }

        /// <summary>An inactive holder: prefabs under it stay out of the scene, their copies are active.</summary>
        static GameObject MailPrefabs(GameObject parent)
        {
            // Each call adds a new "Prefabs" child; it does not reuse one already under the
            // parent.
            return Inactive(Child(parent, "Prefabs"));
        }
    }
}

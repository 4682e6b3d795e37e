// The lobby's small widgets: the Twitter post popup, the notice marquee and the gauge on the lobby
// screen. (No lobby list reuses rows, so UIListItem/cUIScrollListBase have no place here.)
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildWidgets(GameObject root)
        {
            UIPopUpTwitter twitter = Popup<UIPopUpTwitter>(root);
            twitter.labelMessage = Add<UILabel>(twitter.gameObject, "Message");
            twitter.btnSend = Add<UIButton>(twitter.gameObject, "Send");
            twitter.btnSend.gameObject.AddComponent<BoxCollider>();

            GameObject lobby = s_screens.Find(s => s.type == SCENE_TYPE.UILobby).ui.gameObject;
            UILabel notice = Add<UILabel>(Child(lobby, "Notice"), "Marquee");
            notice.text = "お知らせ";
            notice.width = 400;
            notice.gameObject.AddComponent<UIAutoScroll>();

            UISprite gauge = Add<UISprite>(lobby, "Gauge");
            gauge.spriteName = "gauge";
            UIAutoFiller filler = gauge.gameObject.AddComponent<UIAutoFiller>();
            filler.delay = 0.5f;
            filler.time = 1f;
        }
    }
}

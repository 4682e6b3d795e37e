/*
 * Exercises the lobby's Facebook and Twitter wrappers, FBManager and TWManager, through the FB and
 * TwitterCombo classes, whose recorded logins, feeds, API calls and requests the tests inspect and
 * whose next reply they set. It then checks two NGUI helpers, UIAutoScroll and UIAutoFiller, by
 * stepping game time. The sharing tests call FB.Reset and TwitterCombo.Reset after World.Lobby, so
 * calls made before them do not count. Twitter posts go through the UIPopUpTwitter popup, which is
 * sent by clicking its Send button with Host.Program.Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Selector.Tests
{
    public class SharingTests
    {
        [Fact]
        public void FacebookFeedLogsInFirstThenPostsAtOnceAndUploadsTheScreenshot()
        {
            World.Lobby();
            FB.Reset();
            List<FBResult> results = new List<FBResult>();

            // While not logged in, CallFBFeed logs in with the email,publish_actions scope and
            // then posts, all before it returns.
            FBManager.Instance.CallFBFeed(r => results.Add(r));
            Assert.True(FB.IsInitialized && FB.IsLoggedIn);
            Assert.Equal("email,publish_actions", FB.LastLoginScope);
            Assert.Single(FB.Feeds);
            // The result text holds the posted feed's id, feed_1.
            Assert.Contains("feed_1", results.Single().Text);

            // Logged in: the feed goes at once, and a later login does not post it again.
            FBManager.Instance.CallFBFeed(r => results.Add(r));
            FBManager.Instance.CallFBLogin();
            // The later login leaves the count at two, so the second feed was sent at once and not
            // held for the next login.
            Assert.Equal(2, FB.Feeds.Count);
            Assert.Equal(2, results.Count);

            FBManager.Instance.CallFBAPI("me", r => results.Add(r));
            Assert.Equal(Facebook.HttpMethod.GET, FB.ApiCalls.Single().Method);

            // The upload waits one frame: no API call is made until the frame runs.
            FBManager.Instance.TakeNuploadScreenshot(r => results.Add(r));
            Assert.Single(FB.ApiCalls);
            Engine.Frame(Host.Program.FrameTime);
            FBApiCall upload = FB.ApiCalls[1];
            Assert.Equal("me/photos", upload.Query);
            Assert.Equal(Facebook.HttpMethod.POST, upload.Method);
            // The upload carries a nonempty image field and a message field.
            Assert.True(upload.BinarySizes["image"] > 0);
            Assert.Contains("message", upload.Fields.Keys);
            // Four results: two feeds, the me call and the upload.
            Assert.Equal(4, results.Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TwitterPostLogsInOpensThePopupAndPassesTheReplysError()
        {
            World.Lobby();
            TwitterCombo.Reset();
            List<string> replies = new List<string>();

            // While not logged in, PostStatusUpdate logs in and then shows the popup with the
            // status text; nothing is sent until Send is clicked.
            TWManager.Instance.PostStatusUpdate("first", replies.Add);
            UIPopUpTwitter popup = UIManager.Instance.GetPopupUI<UIPopUpTwitter>();
            Assert.True(TwitterCombo.isLoggedIn());
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("first", popup.labelMessage.text);

            // The next reply carries an errors list, and the error's message goes to the callback.
            TwitterCombo.NextReply = new Dictionary<string, object>
            {
                { "errors", new List<object> { new Dictionary<string, object> { { "code", 187 }, { "message", "Status is a duplicate." } } } },
            };
            Host.Program.Run("click UIPopUpTwitter/Send");
            Assert.Equal("first", TwitterCombo.Requests.Single().Parameters["status"]);
            Assert.Equal(new[] { "Status is a duplicate." }, replies);

            // Logged in: the popup opens at once; a reply without errors gives an empty string.
            TWManager.Instance.PostStatusUpdate("second", replies.Add);
            Host.Program.Run("click UIPopUpTwitter/Send");
            Assert.Equal(new[] { "Status is a duplicate.", "" }, replies);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TimelineReplyReachesThePostCallbackAndLogoutsSignOut()
        {
            World.Lobby();
            TwitterCombo.Reset();
            FB.Reset();
            List<string> replies = new List<string>();

            // The timeline's reply, a JSON array, goes to the post's callback, and has no errors.
            TWManager.Instance.PostStatusUpdate("hello", replies.Add);
            Host.Program.Run("click UIPopUpTwitter/Send");
            // This reply is set after the Send click, so it answers CustomRequest, not the post.
            TwitterCombo.NextReply = new List<object> { new Dictionary<string, object> { { "id", 1 }, { "text", "hello" } } };
            TWManager.Instance.CustomRequest();
            // The timeline request asks for two entries.
            Assert.Equal("2", TwitterCombo.Requests[1].Parameters["count"]);
            // Two empty strings: one from the Send click's reply and one from the timeline's
            // reply, which reaches the same callback.
            Assert.Equal(new[] { "", "" }, replies);

            TWManager.Instance.LogOut();
            Assert.False(TwitterCombo.isLoggedIn());
            FBManager.Instance.CallFBFeed(r => { });
            FBManager.Instance.CallFBLogout();
            Assert.False(FB.IsLoggedIn);
            FBManager.Instance.CallFBFeed(r => { });
            Assert.True(FB.IsLoggedIn);
            // A feed while logged in, a logout, then a feed that logs in again: two feeds in all.
            Assert.Equal(2, FB.Feeds.Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CanvasLayoutFollowsTheCentringChoiceAndFallsBackOnUnparsableSizes()
        {
            World.Start();
            FBManager fb = FBManager.Instance;
            // For i from 0 to 3: both centred, horizontal only, vertical only, neither; the
            // vertical layout comes first, and a side that is not centred uses an offset of 10.
            string[] expected = { "CenterVertical, CenterHorizontal", "Top(10), CenterHorizontal", "CenterVertical, Left(10)", "Top(10), Left(10)" };
            for (int i = 0; i < 4; i++)
            {
                fb.CenterHorizontal = i < 2;
                fb.CenterVertical = i % 2 == 0;
                fb.CallCanvasSetResolution();
                Assert.Equal(expected[i], string.Join<FBScreen.Layout>(", ", FB.Canvas.Layouts));
                // The width stays at 800 while the fields are unchanged.
                Assert.Equal(800, FB.Canvas.Width);
            }

            fb.Width = "1024";
            fb.Height = "tall";
            fb.Top = "";
            fb.Left = "x";
            fb.CallCanvasSetResolution();
            Assert.Equal(new[] { 1024, 600 }, new[] { FB.Canvas.Width, FB.Canvas.Height });
            // Unparsable values fall back: "tall" gives a height of 600, "" and "x" give offsets
            // of 0, while "1024" parses.
            Assert.Equal("Top(0), Left(0)", string.Join<FBScreen.Layout>(", ", FB.Canvas.Layouts));
        }

        [Fact]
        public void MarqueeRunsFromRightToLeftOverItsBoundsThenStartsAgain()
        {
            World.Start();
            // Bounds of its widgets, the inactive one too: -250 .. 250, so 500 wide.
            GameObject marquee = new GameObject("Marquee");
            UILabel a = Host.Scenes.Add<UILabel>(marquee, "A");
            a.width = 300;
            a.transform.localPosition = new Vector3(100f, 0f, 0f);
            UILabel b = Host.Scenes.Add<UILabel>(marquee, "B");
            b.width = 100;
            b.transform.localPosition = new Vector3(-200f, 0f, 0f);
            b.gameObject.SetActive(false);
            marquee.AddComponent<UIAutoScroll>();
            // It starts at 853, to the right of the bounds.
            Assert.Equal(853f, marquee.transform.localPosition.x);

            // (500 + 1706) / 100 = 22.06 s from 853 to -500 - 853.
            Engine.Frame(11.03f);
            // At 100 units a second, 11.03 s moves it 1103: 853 - 1103 = -250, halfway to -1353.
            Assert.Equal(-250f, marquee.transform.localPosition.x, 1);
            Engine.Frame(11f);
            // After 22.03 s it is at 853 - 2203 = -1350, just short of the end at -1353.
            Assert.True(marquee.transform.localPosition.x < -1340f);
            Engine.Frame(0.1f);
            // The next 0.1 s passes -1353, so it starts again at 853.
            Assert.Equal(853f, marquee.transform.localPosition.x);
        }

        [Fact]
        public void GaugeFillsFromZeroToOneAfterItsDelayAndRestartsOnEnable()
        {
            World.Start();
            UISprite gauge = new GameObject("Gauge").AddComponent<UISprite>();
            gauge.gameObject.SetActive(false);
            UIAutoFiller filler = gauge.gameObject.AddComponent<UIAutoFiller>();
            filler.delay = 0.5f;
            filler.time = 1f;
            // The filler was added while the object was inactive; enabling it starts the fill at
            // 0.
            gauge.gameObject.SetActive(true);
            Assert.Equal(0f, gauge.fillAmount);

            Engine.Run(0.5f);
            Assert.Equal(0f, gauge.fillAmount);
            Engine.Run(0.5f);
            // After the 0.5 s delay, another 0.5 s of the 1 s fill gives about half.
            Assert.InRange(gauge.fillAmount, 0.4f, 0.6f);
            Engine.Run(0.8f);
            // At 1.8 s the fill is clamped at 1.
            Assert.Equal(1f, gauge.fillAmount);

            gauge.gameObject.SetActive(false);
            gauge.gameObject.SetActive(true);
            // Enabling again resets the fill to 0 at once.
            Assert.Equal(0f, gauge.fillAmount);
        }
    }
}

/*
 * Times the logo scene by swapping the engine's scene loader for one that records each requested
 * name and builds only Logo, so a request for Title shows up in the list without being loaded.
 * StartLogo restarts the world on each call, which lets one test run two separate logo sequences.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Selector.Tests
{
    public class LogoTests
    {
        static List<string> StartLogo()
        {
            World.Start();
            List<string> loaded = new List<string>();
            Engine.SceneLoader = name =>
            {
                loaded.Add(name);
                if (name == "Logo")
                    Host.Scenes.Build(name);
            };
            Host.Scenes.Load("Logo");
            return loaded;
        }

        [Fact]
        public void LogosRunThenTitleLoads()
        {
            List<string> loaded = StartLogo();
            UISprite first = Host.Program.Find("Logo0").GetComponent<UISprite>();
            UISprite second = Host.Program.Find("Logo1").GetComponent<UISprite>();
            // Two logos of 1.5 s wait, 1.0 s show and 1.0 s pause each: each fades in, then out in its pause.
            Engine.Run(1f);
            Assert.Equal(new[] { 1f, 0f }, new[] { first.alpha, second.alpha });
            // The first logo has faded out by 3.2 s. The second is fully shown at 4.5 s.
            Engine.Run(2.2f);
            Assert.Equal(0f, first.alpha);
            Engine.Run(1.3f);
            Assert.Equal(new[] { 0f, 1f }, new[] { first.alpha, second.alpha });
            // Title is not yet requested at 6.8 s but is by 7.3 s.
            Engine.Run(2.3f);
            Assert.Equal(new[] { "Logo" }, loaded);
            Engine.Run(0.5f);
            Assert.Equal(new[] { "Logo", "Title" }, loaded);
        }

        [Fact]
        public void SkipBeforeSkipAbleTimeChangesNothingAfterItShortensTheLogo()
        {
            List<string> loaded = StartLogo();
            // A skip at 0.5 s is ignored. With 6.8 s elapsed, as in the unskipped run, Title is
            // still missing.
            Engine.Run(0.5f);
            Host.Program.Run("click Skip");
            Engine.Run(6.3f);
            Assert.DoesNotContain("Title", loaded);

            loaded = StartLogo();
            // A skip at 1.6 s takes effect. At the same 6.8 s Title has already been requested.
            Engine.Run(1.6f);
            Host.Program.Run("click Skip");
            Engine.Run(5.2f);
            Assert.Contains("Title", loaded);
        }
    }
}

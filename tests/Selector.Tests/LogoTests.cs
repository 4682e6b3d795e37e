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
            // Two logos of 1.5 s wait, 1.0 s show and 1.0 s pause each.
            Engine.Run(6.8f);
            Assert.Equal(new[] { "Logo" }, loaded);
            Engine.Run(0.5f);
            Assert.Equal(new[] { "Logo", "Title" }, loaded);
        }

        [Fact]
        public void SkipBeforeSkipAbleTimeChangesNothingAfterItShortensTheLogo()
        {
            List<string> loaded = StartLogo();
            Engine.Run(0.5f);
            Host.Program.Run("click Skip");
            Engine.Run(6.3f);
            Assert.DoesNotContain("Title", loaded);

            loaded = StartLogo();
            Engine.Run(1.6f);
            Host.Program.Run("click Skip");
            Engine.Run(5.2f);
            Assert.Contains("Title", loaded);
        }
    }
}

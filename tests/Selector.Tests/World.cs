using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selector.Tests
{
    /// <summary>A fresh engine world with the host's folders, for one test.</summary>
    public static class World
    {
        public static string Start()
        {
            Engine.Reset();
            string dataPath = Path.Combine(Path.GetTempPath(), "selector-test-" + Guid.NewGuid().ToString("N"));
            Host.Program.Start(dataPath);
            return dataPath;
        }
    }
}

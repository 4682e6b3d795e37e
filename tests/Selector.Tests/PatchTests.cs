/*
 * Drives the program's Title scene, its patch download and its table and bundle loading against a
 * local server built from src/Data, then checks the downloaded files, the patch log and the loaded
 * data. Each test resets the engine through World (Start, Server or Lobby), then either runs Title
 * until it asks for LobbyScene or calls AssetBundleManager, SelectorDB or ResourceMng directly and
 * pumps frames with World.RunUntil. Tests that change server files work on a copy made by
 * CopyData, so the shipped data stays as it is. Each test checks that Engine.Exceptions stays
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using SharpCompress.Compressors.LZMA;
using UnityEngine;
using Xunit;

namespace Selector.Tests
{
    /// <summary>The Title scene's patch, the tables and ResourceMng.</summary>
    public class PatchTests
    {
        /// <summary>
        /// Folder of the patched database bundles, relative to the save folder (persistentDataPath,
        /// or the data path World.Start returned).
        /// </summary>
        const string Db = "Resources/Bundle/android/db/";

        /// <summary>A copy of src/Data the test may change.</summary>
        static string CopyData()
        {
            string src = Host.Program.FindFolder(Path.Combine("src", "Data"));
            // A new GUID per call gives each copy its own folder, so one test's edits never reach
            // another test's server; all copies sit under World.Temp, which is deleted when the
            // process exits.
            string dst = Path.Combine(World.Temp, "server-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                // GetRelativePath keeps the subfolder layout, so patch/android_1_1_0/db/x.unity3d
                // lands at the same relative place under dst.
                string to = Path.Combine(dst, Path.GetRelativePath(src, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            return dst;
        }

        static string Patch(string dataDir, string name)
        {
            // Server-side path of a file in the single patch version these tests use.
            return Path.Combine(dataDir, "patch", "android_1_1_0", name);
        }

        /// <summary>The Title scene on that folder against a server of that data, until it asks for the lobby.</summary>
        static void Title(string dataPath, string dataDir)
        {
            World.Start(dataPath);
            World.Server(dataDir);
            bool lobby = false;
            // The loader stops at LobbyScene: it only sets the flag instead of building that
            // scene, so the run ends with the patch, account and tables done but no lobby built,
            // while other scenes are built by the host as usual.
            Engine.SceneLoader = name =>
            {
                if (name == "LobbyScene")
                    lobby = true;
                else
                    Host.Scenes.Build(name);
            };
            Host.Scenes.Load("Title");
            Assert.True(World.RunUntil(() => lobby), "the lobby was not asked for");
            Assert.Empty(Engine.Exceptions);
        }

        static string PatchLog()
        {
            // The log the client writes under the save folder; tests search it for BundleName: and
            // MD5: lines.
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Resources/Bundle/patchlog"));
        }

        static string Md5(string file)
        {
            return FileMD5Helper.GenerateFileMD5(file);
        }

        [Fact]
        public void FirstRunDownloadsTheFirstPatchWritesTheLogThenLoadsAccountAndTables()
        {
            // Starts from an empty MyData, so the 3000 SP checked below can only come from the
            // account loaded during Title.
            SelectorData.MyData = new MyData();
            string dataDir = Host.Program.FindFolder(Path.Combine("src", "Data"));
            // A null data path makes World.Start create a new folder under World.Temp, so nothing
            // is patched yet and the whole first patch list is fetched.
            Title(null, dataDir);

            JsonData list = JsonMapper.ToObject(File.ReadAllText(Patch(dataDir, "FirstPatchFile.txt")));
            Assert.True(list.Count > 0);
            string log = PatchLog();
            foreach (JsonData info in list)
            {
                // Each entry's file is DirectoryName/BundleName+BundleExtension under
                // Resources/Bundle/android, and the downloaded copy must hash to the listed MD5.
                string file = Path.Combine(Application.persistentDataPath, "Resources/Bundle/android", (string)info["DirectoryName"], (string)info["BundleName"] + (string)info["BundleExtension"]);
                Assert.Equal((string)info["MD5"], Md5(file));
                // Line endings are normalised first, so the trailing "\n" makes the BundleName
                // line match whole, and a name that is a prefix of another name cannot match by
                // accident.
                Assert.Contains("BundleName:" + (string)info["BundleName"] + "\n", log.Replace("\r", ""));
                Assert.Contains("MD5:" + (string)info["MD5"], log);
            }

            // The account and the tables.
            Assert.Equal(3000, SelectorData.MyData.GetCurrency(CURRENCY.SP));
            Item_Data_Param item = SelectorDB.Instance.GetParam<Item_Data_Param>((int)SPC_ITEM_ID.FINAL_TICKET);
            Assert.Equal("決賽入場券", item.name_tw);
            // An id with no row gives null rather than throwing.
            Assert.Null(SelectorDB.Instance.GetParam<Item_Data_Param>(42));
        }

        [Fact]
        public void SecondRunFetchesOnlyChangedBundlesDeletesDroppedOnesAndRefusesPathsOutsideTheSaveFolder()
        {
            string dataDir = CopyData();
            // The same data path is used for both Title runs: the first patches it, and the second
            // finds those files and only updates them.
            string dataPath = World.Start();
            Title(dataPath, dataDir);
            string db = Path.Combine(dataPath, Db);
            // Every db file gets a fixed old write time, so the check after the second run can
            // tell which files were written again.
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            foreach (string file in Directory.GetFiles(db))
                File.SetLastWriteTimeUtc(file, old);

            // The server: skill changed, medal dropped from both lists, an entry that climbs out.
            string skill = Patch(dataDir, "db/android_db_skill.unity3d");
            // Appending a newline changes the skill bundle's bytes and therefore its MD5; the old
            // and new hashes are kept to rewrite the lists and to check the log.
            string oldMd5 = Md5(skill);
            File.AppendAllText(skill, "\n");
            string newMd5 = Md5(skill);
            // An entry whose DirectoryName climbs three folders up; its MD5 of "0" never matches,
            // so the client would fetch it if it accepted the path.
            string evil = "{\"BundleName\": \"android_db_evil\", \"BundleExtension\": \".unity3d\", \"FileName\": \"Evil\", \"FileExtension\": \".asset\", \"DirectoryName\": \"../../..\", \"Size\": 1, \"MD5\": \"0\"}";
            foreach (string name in new[] { "FirstPatchFile.txt", "BundleInfoFile.txt" })
            {
                // Assumes one entry per line: dropping the lines that mention android_db_medal
                // removes that bundle, and inserting at index 1 with a trailing comma keeps the
                // array valid.
                List<string> lines = File.ReadAllLines(Patch(dataDir, name)).Where(l => !l.Contains("android_db_medal")).ToList();
                lines.Insert(1, evil + ",");
                // Replacing the old hash with the new one updates the skill entry's MD5 in place.
                File.WriteAllText(Patch(dataDir, name), string.Join("\n", lines).Replace(oldMd5, newMd5));
            }

            Title(dataPath, dataDir);

            Assert.Equal(File.ReadAllBytes(skill), File.ReadAllBytes(Path.Combine(db, "android_db_skill.unity3d")));
            // Only the skill bundle has a new write time, so unchanged bundles were not fetched
            // again.
            Assert.Equal(new[] { "android_db_skill.unity3d" },
                Directory.GetFiles(db).Where(f => File.GetLastWriteTimeUtc(f) != old).Select(Path.GetFileName));
            Assert.Contains("MD5:" + newMd5, PatchLog());
            Assert.DoesNotContain(oldMd5, PatchLog());
            Assert.False(File.Exists(Path.Combine(db, "android_db_medal.unity3d")));
            Assert.DoesNotContain("android_db_medal", PatchLog());
            Assert.DoesNotContain("android_db_evil", PatchLog());
            // Entry paths are built as Resources/Bundle/android/DirectoryName, so ../../..
            // resolves to the data path itself, which is where this check looks.
            Assert.False(File.Exists(Path.Combine(dataPath, "android_db_evil.unity3d")));
        }

        [Fact]
        public void DecompressBranchStoresAnLzmaServedBundleDecompressed()
        {
            string dataDir = CopyData();
            string item = Patch(dataDir, "db/android_db_item.unity3d");
            byte[] raw = File.ReadAllBytes(item);
            MemoryStream packed = new MemoryStream();
            byte[] props;
            using (LzmaStream enc = new LzmaStream(new LzmaEncoderProperties(), false, packed))
            {
                // The properties are read inside the using block; disposing the encoder then
                // flushes the compressed data into packed.
                props = enc.Properties;
                enc.Write(raw, 0, raw.Length);
            }
            // The served file becomes the encoder properties, then the raw length as an 8-byte
            // long, then the packed data, for the client's decompress branch to read.
            File.WriteAllBytes(item, props.Concat(BitConverter.GetBytes((long)raw.Length)).Concat(packed.ToArray()).ToArray());
            string first = Patch(dataDir, "FirstPatchFile.txt");
            // The first patch list is cut to the item entry alone, with its trailing comma removed
            // and wrapped in brackets, so only this bundle is downloaded.
            File.WriteAllText(first, "[" + File.ReadAllLines(first).First(l => l.Contains("android_db_item")).TrimEnd(',') + "]");

            World.Start();
            World.Server(dataDir);
            bool done = false;
            // Called without the Title scene, so completion is seen only through this event; it is
            // subscribed before the download starts.
            AssetBundleManager.Instance.OnDownloadFirstPatchABCompleted += () => done = true;
            AssetBundleManager.Instance.StartDownloadFirstPatchFile(true, true);
            Assert.True(World.RunUntil(() => done));

            // The stored bytes equal the original uncompressed ones.
            Assert.Equal(raw, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, Db, "android_db_item.unity3d")));
            Assert.Contains("BundleName:android_db_item", PatchLog());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LoadTableSkipsATableWhoseClassesAreIncomplete()
        {
            World.Lobby();
            // Dialogue has its Param class but no Dialogue_Data nor Dialogue_Data_Sheet.
            string db = Path.Combine(Application.persistentDataPath, Db);
            string dialogue = Path.Combine(db, "android_db_dialogue.unity3d");
            // The bundle's text claims type Item_Data with a row for item 7; because LoadTable
            // skips this table, the row must not leak into the item table either.
            File.WriteAllText(dialogue, "{ \"Dialogue\": { \"type\": \"Item_Data\", \"sheets\": [ { \"name\": \"Item\", \"list\": [ { \"item_id\": 7 } ] } ] } }");
            try
            {
                bool loaded = false;
                SelectorDB.Instance.LoadTable(() => loaded = true);
                Assert.True(World.RunUntil(() => loaded));
                Assert.Empty(Engine.Exceptions);
                Assert.Null(SelectorDB.Instance.GetParam<Dialogue_Data_Param>(7));
                Assert.Null(SelectorDB.Instance.GetParam<Item_Data_Param>(7));
                // The other tables still load.
                Assert.NotNull(SelectorDB.Instance.GetParam<Item_Data_Param>((int)SPC_ITEM_ID.FINAL_TICKET));
            }
            finally
            {
                // Deleted in finally because World.Lobby keeps the patched folder for the next
                // test.
                File.Delete(dialogue);
            }
        }

        /// <summary>The lobby with a bundle that is not on the device yet; ResourceMng made usable again after Engine.Reset destroyed the last one.</summary>
        static void LobbyWithoutCard()
        {
            World.Lobby();
            IOTools.DeleteFile(Path.Combine(Application.persistentDataPath, "Resources/Bundle/android/texture_cardoriginal/android_texture_cardoriginal_card_c1400002.unity3d"));
        }

        [Fact]
        public void TwoLoadsOfOneBundleShareOneFetchAndACachedBundleAnswersAtOnce()
        {
            LobbyWithoutCard();
            List<string> calls = new List<string>();
            UnityEngine.Object a = null, b = null;
            // Load returns a nonzero id at once and calls back later, once the bundle has been
            // fetched.
            int idA = ResourceMng.Load<Texture2D>("texture_cardoriginal", "card_c1400002", o => { calls.Add("a"); a = o; });
            // The name's case does not matter: the bundle's name is lower case.
            int idB = ResourceMng.Load<Texture2D>("texture_cardoriginal", "Card_C1400002", o => { calls.Add("b"); b = o; });
            Assert.NotEqual(0, idA);
            Assert.NotEqual(idA, idB);
            Assert.Empty(calls);

            Assert.True(World.RunUntil(() => calls.Count == 2));
            // Another half second shows that no extra callbacks arrive; the order follows the
            // calls to Load.
            Engine.Run(0.5f);
            Assert.Equal(new[] { "a", "b" }, calls);
            Assert.Equal("card_c1400002", a.name);
            // The same object: one fetch served both loads.
            Assert.Same(a, b);

            // With the bundle cached, the callback runs inside Load, before the next check.
            ResourceMng.Load<Texture2D>("texture_cardoriginal", "card_c1400002", o => { calls.Add("c"); Assert.Same(a, o); });
            Assert.Equal(new[] { "a", "b", "c" }, calls);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ClearWhileABundleLoadsLetsTheNextLoadRun()
        {
            World.Lobby();
            List<string> calls = new List<string>();
            ResourceMng.Load<Texture2D>("texture_uniticon", "c1100001", o => calls.Add("a"));
            ResourceMng.Load<Texture2D>("texture_uniticon", "c1100002", o => calls.Add("b"));
            // a's LoadBundle waits on its file, b on the queue, when Clear drops both.
            Engine.Frame(Host.Program.FrameTime);
            ResourceMng.Clear(false);
            ResourceMng.Load<Texture2D>("texture_uniticon", "c1200001", o => calls.Add("c"));

            Assert.True(World.RunUntil(() => calls.Count > 0, 5f));
            Engine.Run(0.5f);
            // Only c calls back: the two loads dropped by Clear never do, even after the extra
            // half second.
            Assert.Equal(new[] { "c" }, calls);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SafeReleaseOfAStillLoadingKeyDropsOnlyThatCallback()
        {
            LobbyWithoutCard();
            List<string> calls = new List<string>();
            int idA = ResourceMng.Load<Texture2D>("texture_cardoriginal", "card_c1400002", o => calls.Add("a"));
            ResourceMng.Load<Texture2D>("texture_cardoriginal", "card_c1400002", o => calls.Add("b"));
            // SafeRelease with idA removes only a's callback; b still receives the texture from
            // the same pending load.
            ResourceMng.SafeRelease("texture_cardoriginal", "card_c1400002", idA);

            Assert.True(World.RunUntil(() => calls.Count > 0));
            Engine.Run(0.5f);
            Assert.Equal(new[] { "b" }, calls);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

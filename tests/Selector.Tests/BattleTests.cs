/*
 * Plays whole battles in the simulated engine and checks the shared InGameData that the in-game
 * manager updates. Every test starts from Battle, which makes sure the lobby is loaded, starts
 * stage 1 of the given type, waits until the scene has switched, runs the clock and returns the
 * live IngameManager. Call and Set reach the manager's private methods and fields by reflection.
 * This lets the AI, spawn and mana tests build a state by hand and read off one decision at a
 * time. Cards and buttons are worked by SendMessage calls named after the UI events they listen
 * for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using Xunit;
using static Selector.Tests.World;

namespace Selector.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Reads SelectorData.InGameData on every access instead of holding a copy, so a replaced
        /// instance is picked up.
        /// </summary>
        static InGameData D { get { return SelectorData.InGameData; } }

        /// <summary>The lobby, then a battle of that type on stage 1 as the quest screen starts it.</summary>
        static IngameManager Battle(BATTLE_TYPE type, float seconds = 4.5f)
        {
            // Skips World.Lobby when the lobby is already loaded. A test that called World.Lobby
            // itself to get its server keeps that server.
            if (Application.loadedLevelName != "LobbyScene")
                World.Lobby();
            // GoBattleScene reports whether the switch was accepted. The 1 is the stage.
            Assert.True(UIUtil.GoBattleScene(type, 1));
            // One frame passes so the requested load has happened before the scene name is
            // checked.
            Engine.Frame(Host.Program.FrameTime);
            Assert.Equal("InGameScene", Application.loadedLevelName);
            // The default 4.5 s lets the deal finish, so the caller finds the state at _BATTLE.
            // The reflection tests pass 0.5 s to act on an early battle.
            Engine.Run(seconds);
            return (IngameManager)UnityEngine.Object.FindObjectOfType(typeof(IngameManager));
        }

        static object Call(IngameManager m, string name, params object[] args)
        {
            // Finds private or public instance methods alike. If the name is overloaded, GetMethod
            // throws AmbiguousMatchException. If the name is missing, the result is null and
            // Invoke fails. An exception inside the method arrives wrapped in a
            // TargetInvocationException.
            return typeof(IngameManager).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(m, args);
        }

        /// <summary>
        /// Presses, drags once by `up` pixels upward and releases, then runs a frame so the drop is
        /// handled. Every caller passes 150 to play a card.
        /// </summary>
        static void Drag(GameObject card, float up)
        {
            card.SendMessage("OnPress", true);
            card.SendMessage("OnDrag", new Vector2(0f, up));
            card.SendMessage("OnPress", false);
            Engine.Frame(Host.Program.FrameTime);
        }

        [Fact]
        public void BattleRunsFromDealToResultRetriesThenLeavesToTheLobby()
        {
            Battle(BATTLE_TYPE.STORY);
            Assert.Equal(eGameState._BATTLE, D._GameState);
            Assert.Equal(5, D._ArtsCard.Count);
            Assert.Equal(5, D._Card.Count);

            // Takes the first card of type "sign". The test needs the opening hand to hold at
            // least one.
            CardObj signi = D._Card.Find(c => c.getCardType() == "sign");
            float mana = D._fCurrentMana;
            Drag(signi.getTargetObj(), 150f);
            Assert.Single(D._Summon);
            // Compared to one decimal place. This leaves room for the small regeneration a frame
            // of battle can add.
            Assert.Equal(mana - signi.getCardBase().Cost, D._fCurrentMana, 1);
            Assert.DoesNotContain(signi, D._Card);

            Click("InGame/Pause", 0f);
            Assert.True(D._bGamePause);
            Assert.NotNull(Host.Program.Find("PausePopup"));
            Click("PausePopup/Resume", 0f);
            Assert.False(D._bGamePause);

            // The win comes from play: each card as the mana allows, the arts once the signi charged them.
            bool cast = false;
            // Two Dash clicks step the speed from x1 to x1.5 to x2, so the loop below plays at
            // double speed.
            Click("InGame/Dash", 0f);
            Click("InGame/Dash", 0f);
            // At most 240 rounds of 0.5 s, stopping as soon as the state leaves _BATTLE.
            for (int i = 0; i < 240 && D._GameState == eGameState._BATTLE; i++)
            {
                // Looks only for arts card 1300001, and only when the gauge covers it: its cost
                // times ARTS_UNIT must not exceed _fCurrentArts.
                CardObj arts = D._ArtsCard.Find(c => c.getCardBase()._idx == 1300001 && c.getCardBase().Cost * CardObj.ARTS_UNIT <= D._fCurrentArts);
                // Switches panels only when the shown panel differs from the one needed. That
                // happens when arts are ready but the hand is shown, or when nothing is ready but
                // the arts panel is up.
                if ((arts != null) != D._bArtsPanel)
                    Click("InGame/Change", 0f);
                if (arts != null && D._bArtsPanel)
                {
                    Drag(arts.getTargetObj(), 150f);
                    // The cast counts once the dragged card has left the arts hand. The |= keeps
                    // it true over later rounds.
                    cast |= !D._ArtsCard.Contains(arts);
                }
                else if (D._Card.Count > 0)
                    Drag(D._Card[0].getTargetObj(), 150f);
                Engine.Run(0.5f);
            }
            Assert.True(cast);
            // The loop may end before the end state, so this waits up to 10 s more for
            // _WAITINGEND.
            Assert.True(World.RunUntil(() => D._GameState == eGameState._WAITINGEND, 10f));
            Assert.True(D._bIsGameWin);
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.WIN), Host.Program.Find("Result/Result").GetComponent<UILabel>().text);

            // Retry, from the result and then from the pause menu: one new deal, the AI's full deck.
            int aiDeck = SelectorDB.Instance.GetParam<AIDecks_Data_Param>(1).cards.Count;
            // The result screen retries directly, while the pause menu asks first. The Pause click
            // at the end of each round opens the popup that the next round's retry and the later
            // GiveUp need.
            foreach (string retry in new[] { "Result/Retry", "PausePopup/Retry" })
            {
                Click(retry, 0f);
                if (retry != "Result/Retry")
                    Click("RetryPopup/Yes", 0f);
                Engine.Run(5f);
                Assert.Equal(eGameState._BATTLE, D._GameState);
                Assert.Equal(5, D._Card.Count);
                // Cards still in the AI's deck list plus its fielded enemies equal the full deck.
                Assert.Equal(aiDeck, D._AIDeckList.Count + D._Enemy.Count);
                Assert.Null(Host.Program.Find("Result"));
                Click("InGame/Pause", 0f);
            }

            // Giving up also needs a confirmation before the scene returns to the lobby.
            Click("PausePopup/GiveUp", 0f);
            Click("GiveUpPopup/Yes", 0f);
            Assert.True(World.RunUntil(() => Application.loadedLevelName == "LobbyScene", 5f));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void UnitsFightUntilALrigFallsWithoutAnyCardPlayed()
        {
            // No card is dragged in this test, so only the units already fighting decide the
            // result.
            Battle(BATTLE_TYPE.STORY);
            Click("InGame/Dash", 0f);
            Click("InGame/Dash", 0f);
            float hp = D._MainSummon.getHp();
            // Up to 150 s of clock, stopping once the battle state changes.
            for (int i = 0; i < 150 && D._GameState == eGameState._BATTLE; i++)
                Engine.Run(1f);
            // The AI's signi walk across, fight the Lrig and bring it down: a loss with its effect.
            Assert.True(D._MainSummon.getHp() < hp);
            // getState returns a number, which is cast to eSummonState for the comparison.
            Assert.Equal(eSummonState._DEAD, (eSummonState)D._MainSummon.getState());
            Assert.False(D._bIsGameWin);
            Assert.True(World.RunUntil(() => Host.Program.Find("Result/Result") != null, 10f));
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.LOSE), Host.Program.Find("Result/Result").GetComponent<UILabel>().text);
            // The two Dash clicks had set x2, yet the result screen runs at x1.
            Assert.Equal(1f, Time.timeScale);      // the result plays at x1
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AIPicksByTypeOrderAndCostPriorityUnderTheProbabilityCap()
        {
            IngameManager m = Battle(BATTLE_TYPE.STORY, 0.5f);
            // One AI setup object shared by every pick. The lines below change it between picks to
            // select each rule.
            AI_Data_Param ai = new AI_Data_Param { AI_Type = 3, Arts_Rate = 100, Dealer_SIGN = 1, Summon_max = 4 };
            // Each pick rebuilds the situation from scratch. It installs the AI data, fills the AI
            // deck from the given ids in order, empties enemies and summons, and puts one blank
            // SummonObj on the player side. It supplies ample mana and arts and sets the spawn
            // timer. It then asks the private getAICard, with 0 standing for no card.
            Func<int[], int> pick = ids =>
            {
                D._AIData = ai;
                D._AIDeckList.Clear();
                foreach (int id in ids)
                    D._AIDeckList.Add(new CardBase(id));
                D._Enemy.Clear();
                D._Summon.Clear();
                D._Summon.Add(new SummonObj());
                D._fEnemyMana = 100;
                D._fEnemyArts = 50000;
                Set(m, "_fEnemySpawnTime", 10f);
                CardBase card = (CardBase)Call(m, "getAICard");
                return card == null ? 0 : card._idx;
            };
            // The same deck is used for every pick, so the results come from the AI settings and
            // not from list order.
            int[] deck = { 1200001, 1200003, 1300001, 1400001 };
            Assert.Equal(1400001, pick(deck));          // 3: spell first
            ai.AI_Type = 2;
            Assert.Equal(1300001, pick(deck));          // 2: arts first
            ai.AI_Type = 1;
            ai.Cost_Priority = 0;
            Assert.Equal(1200001, pick(deck));          // signi first, the cheapest
            ai.Cost_Priority = 2;
            Assert.Equal(1200003, pick(deck));          // the dearest
            ai.AI_Type = 2;
            ai.Arts_Rate = 0;
            // With Arts_Rate at 0 the arts roll fails, which GetProbability(0) confirms below. The
            // type-2 preference then falls through to signi under the dearest-cost priority still
            // set.
            Assert.Equal(1200003, pick(deck));          // arts never rolled: signi next

            // 200 repetitions make a chance pass or fail unlikely to hide a random roll: 150 must
            // always pass and 0 must never pass.
            for (int i = 0; i < 200; i++)
            {
                Assert.True((bool)Call(m, "GetProbability", 150f));
                Assert.False((bool)Call(m, "GetProbability", 0f));
            }
        }

        /// <summary>
        /// Only private instance fields are searched. A public or missing name gives null and a
        /// NullReferenceException.
        /// </summary>
        static void Set(IngameManager m, string field, object value)
        {
            typeof(IngameManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, value);
        }

        [Fact]
        public void EnemySignsTakeTheNearestFreeLineUpwardThenDownward()
        {
            IngameManager m = Battle(BATTLE_TYPE.STORY, 0.5f);
            // Dealer_SIGN and Summon_max are set high so the caps do not block any of the five
            // summons.
            D._AIData = new AI_Data_Param { AI_Type = 1, Dealer_SIGN = 9, Summon_max = 9 };
            // Puts one 1200001 card in the AI deck, asks CreateEnemy for a line and returns the
            // line the newest enemy actually got.
            Func<int, int> summon = line =>
            {
                D._AIDeckList.Clear();
                D._AIDeckList.Add(new CardBase(1200001));
                Set(m, "_fEnemySpawnTime", 10f);
                Call(m, "CreateEnemy", line);
                return D._Enemy[D._Enemy.Count - 1].getLine();
            };
            Array.Clear(D._EnemyArray, 0, InGameData.LINE_COUNT);
            D._EnemyArray[3] = true;
            Assert.Equal(1, summon(1));
            Assert.Equal(4, summon(1 + 3));
            Assert.Equal(5, summon(4));
            Assert.Equal(6, summon(4));
            Assert.Equal(2, summon(5));
            Assert.True(D._EnemyArray[2]);
        }

        [Fact]
        public void ManaRegeneratesOnlyInBattleBelowTheCap()
        {
            IngameManager m = Battle(BATTLE_TYPE.STORY);
            // Sets the mana, runs one private setMana step and returns the result.
            Func<float, float> regen = start =>
            {
                D._fCurrentMana = start;
                Call(m, "setMana");
                return D._fCurrentMana;
            };
            Assert.True(regen(50f) > 50f);
            // At 100 nothing is added, so 100 is the cap.
            Assert.Equal(100f, regen(100f));
            D._GameState = eGameState._SETBATTLE;
            Assert.Equal(50f, regen(50f));
            D._GameState = eGameState._BATTLE;
            D._bGameTutorial = true;
            Assert.Equal(50f, regen(50f));
            D._bGameTutorial = false;
            // The label shows 50, the value that setMana kept unchanged in the tutorial step.
            Assert.Equal("50", Host.Program.Find("InGame/Mana").GetComponent<UILabel>().text);
        }

        [Fact]
        public void PanelSwitchWaitsItsCooldownAndSpeedCycles()
        {
            IngameManager m = Battle(BATTLE_TYPE.STORY);
            Click("InGame/Change", 0f);
            Assert.True(D._bArtsPanel);
            // Animator State 1 on the arts panel object shows that the switch was animated.
            Assert.Equal(1, m._ArtsCardObj.GetComponent<Animator>().GetInteger("State"));
            // The Animator's clip event: the hand's cards dimmed, the arts panel on top.
            Assert.Equal(0.4f, D._Card[0].getTargetObj().GetComponent<UISprite>().color.r);
            Assert.Equal(22, m._CardArtsPanel.depth);
            // After 1 s a second switch is refused, while 1.6 s after the first it is accepted.
            // The cooldown therefore lies between these two times.
            Engine.Run(1f);
            Click("InGame/Change", 0f);
            Assert.True(D._bArtsPanel);         // within 1.5 s of the last switch
            Engine.Run(0.6f);
            Click("InGame/Change", 0f);
            Assert.False(D._bArtsPanel);
            Assert.Equal(1, m._BaseCardObj.GetComponent<Animator>().GetInteger("State"));
            Assert.Equal(1f, D._Card[0].getTargetObj().GetComponent<UISprite>().color.r);
            Assert.Equal(22, m._CardPanel.depth);

            // Starting from x1, each Dash click steps to x1.5, then x2, then back to x1, with a
            // matching label.
            string[] labels = { "x1.5", "x2", "x1" };
            float[] scales = { 1.5f, 2f, 1f };
            for (int i = 0; i < 3; i++)
            {
                Click("InGame/Dash", 0f);
                Assert.Equal(scales[i], Time.timeScale);
                Assert.Equal(labels[i], m._lbSpeed.text);
            }
        }

        [Fact]
        public void LeavingATournamentOrTimeAttackBattleSendsItsDropType()
        {
            // Keeps the server so the test can set and read the winning streak directly.
            GameServer server = World.Lobby();
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            try
            {
                // Server requests are logged to standard error, so it is captured here. The
                // finally puts it back even when an assertion throws inside the loop.
                Console.SetError(log);
                foreach (BATTLE_TYPE type in new[] { BATTLE_TYPE.STORY, BATTLE_TYPE.PRELIMINARY, BATTLE_TYPE.FINAL, BATTLE_TYPE.TIMEATTACK })
                {
                    // The streak is set to 5 before each battle, so only a type that resets it
                    // shows 0 after leaving.
                    server.Data.winning_streak = 5;
                    Battle(type, 0.5f);
                    // Back leaves the battle without finishing it.
                    Click("InGame/Back", 0f);
                    Assert.True(World.RunUntil(() => Application.loadedLevelName == "LobbyScene", 5f));
                    Assert.Equal(type == BATTLE_TYPE.STORY ? 5 : 0, server.Data.winning_streak);
                }
            }
            finally
            {
                Console.SetError(err);
            }
            string text = log.ToString();
            Assert.Contains("BattleDrop [0] -> 0", text);
            Assert.Contains("BattleDrop [1] -> 0", text);
            Assert.Contains("BattleDrop [2] -> 0", text);
            // Splitting on the prefix gives one piece more than its count. Exactly three drop
            // requests mean the story battle sent none.
            Assert.Equal(3, text.Split("BattleDrop [").Length - 1);
        }
    }
}

using System;
using System.IO;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // The program's own start, run headless with scripted keys: it boots to the title menu, offers
    // continue only once a game is saved, and starts the game through the loading packets into the
    // world their scenes hold, the party on the boat.
    [Collection("Engine")]
    public class PlayerStartTests
    {
        static string Run(string keys, out int exitCode)
        {
            Engine.Reset();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(keys));
                Console.SetOut(output);
                exitCode = SelveNex.Player.Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                TestScene.ClearQuitFlags();
            }
            return output.ToString();
        }

        [Fact]
        public void NewGameThenContinueOnceSaved()
        {
            string saves = TestScene.FreshSaveFolder();

            int exitCode;
            string first = Run("enter\nwait\nwait\nwait\n", out exitCode);
            Assert.Equal(0, exitCode);
            Assert.Contains("[MainMenu] > New game |  Quit", first);
            Assert.Contains("Loading: Overworld", first);
            Assert.Contains("[game state] Boat", first);
            Assert.True(!first.Contains("[Exception]"), first);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            Assert.Equal(2, game.party.partySize);
            PlayerProgress progress = game.playerProgress;
            Assert.True(progress.newGame);
            // Starting a game saves nothing; once the world has loaded, a save is written.
            Assert.False(File.Exists(Path.Combine(saves, "progress.dat")));
            progress.money = 25;
            progress.Save();
            Engine.RunFrames(5);
            Assert.True(File.Exists(Path.Combine(saves, "progress.dat")));

            string second = Run("down\nenter\nwait\nwait\nwait\n", out exitCode);
            Assert.Contains("[MainMenu] > New game |  Continue |  Quit", second);
            Assert.Contains("[MainMenu]   New game |> Continue |  Quit", second);
            Assert.Contains("Loading: Overworld", second);
            Assert.Contains("[game state] Boat", second);
            Assert.True(!second.Contains("[Exception]"), second);
            Assert.False(SelveNexGame.ATInstance.playerProgress.newGame);
            Assert.Equal(25, SelveNexGame.ATInstance.playerProgress.money);

            string third = Run("down\ndown\nenter\nenter\n", out exitCode);
            Assert.Equal(0, exitCode);
            Assert.True(Application.isQuitRequested);
            Assert.DoesNotContain("Loading: Overworld", third);
        }
    }
}

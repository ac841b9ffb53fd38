/*
 * Drives the game's private static Program members by reflection so that no window or event loop
 * is needed. The static constructor does the one-time setup: the dummy drivers, a screen surface
 * and the game objects. The instance constructor puts the shared state back to the start screen
 * before each test, and Dispose removes any saved high score afterwards. Tick and Press invoke the
 * same handlers Events.Run would, with a null sender, so a test advances the game one frame or one
 * key change at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SdlDotNet.Audio;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Input;
using Xunit;

namespace Minima.Tests
{
    /// <summary>
    /// One test a job of the game, driven as Program drives it: through its tick and keyboard
    /// handlers, on SDL's dummy drivers. The tests share Program's static state, so they live in
    /// one class and run one at a time.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Each test sees this file in the working folder only if it writes the file itself, since
        /// it is deleted at setup and after every test.
        /// </summary>
        private const string HighScoreFile = "highscore.hi";

        private const BindingFlags PrivateStatic = BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// Sets up the game as Main does, without the window and the event loop.
        /// </summary>
        static GameTests()
        {
            // Both drivers are set before the first SDL call, so video and audio open on machines
            // with no display or sound device.
            Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
            Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "dummy");
            // The game loads its images, sounds and font relative to the working folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // A file left over from an earlier run would otherwise set the high score on the first
            // start screen.
            File.Delete(HighScoreFile);
            // The surface goes into Program's private _video, where the handlers would find it
            // after Main opened the window.
            typeof(Program).GetField("_video", PrivateStatic).SetValue(null, Video.SetVideoMode(800, 600, false, false, false, true));
            Call("CreateGameObjects");
            // Without this, MusicPlayer.FadeIn would read Handle through a null _music.
            MusicPlayer.Load(Field<Music>("Song"));
        }

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public GameTests()
        {
            // Every test begins on the start screen with no keys held and nothing flying.
            Score.CurrentScore = 0;
            Program.ChangeState(GameState.Start);
            Program.KeyStates.Clear();
            Enemies.Clear();
            Explosions.Clear();
        }

        public void Dispose()
        {
            File.Delete(HighScoreFile);
        }

        private static Ship Ship => Field<Ship>("_ship");

        private static List<Enemy> Enemies => Field<EnemyGenerator>("_enemyGenerator").Enemies;

        private static List<Explosion> Explosions => Field<ExplosionManager>("_explosionManager").Explosions;

        private static HealthMeter Health => Field<HealthMeter>("_healthMeter");

        private static Score Score => Field<Score>("_score");

        /// <summary>
        /// This is StartMenu's private static field, read straight from the type rather than
        /// through Program.
        /// </summary>
        private static int HighScore => (int)typeof(StartMenu).GetField("_highScore", PrivateStatic).GetValue(null);

        [Fact]
        public void StartScreenReadsTheSavedHighScore()
        {
            File.WriteAllText(HighScoreFile, "4321");
            Program.ChangeState(GameState.Start);
            Assert.Equal(4321, HighScore);

            // With no file the score already shown stays.
            File.Delete(HighScoreFile);
            // Entering Start a second time with the file gone still leaves 4321, not zero.
            Program.ChangeState(GameState.Start);
            Assert.Equal(4321, HighScore);
        }

        [Fact]
        public void SpaceStartsAFreshGame()
        {
            // These are dirtied first so the assertions below show that Space resets them: 5
            // hearts, score 0, and the ship at 25,200.
            Ship.X = 300;
            Ship.Y = 400;
            Health.Health = 1;
            Score.CurrentScore = 70;

            Press(Key.Space, true);
            Tick();

            Assert.Equal(GameState.Play, Program.State);
            Assert.Equal(5, Health.Health);
            Assert.Equal(0, Score.CurrentScore);
            Assert.Equal(25, Ship.X);
            Assert.Equal(200, Ship.Y);
        }

        [Fact]
        public void KeysSteerTheShipWithinTheScreen()
        {
            StartGame();
            // Enemies that happen to hit must not end the game while the ship is steered.
            Health.Health = 1000;

            Press(Key.D, true);
            Tick(50);
            // After 50 ticks held, the 51st tick moves the ship 1.98; one tick after release it
            // still moves 1.96, so it slows down rather than stopping.
            Assert.Equal(1.98, StepX(), 6);
            Press(Key.D, false);
            Assert.Equal(1.96, StepX(), 6);

            Hold(Key.A, Key.W);
            Assert.Equal(0, Ship.X);
            Assert.Equal(0, Ship.Y);
            Hold(Key.RightArrow, Key.DownArrow);
            // The largest X and Y the ship reaches on the 800 by 600 screen are 740 and 570.
            Assert.Equal(740, Ship.X);
            Assert.Equal(570, Ship.Y);
            Hold(Key.LeftArrow, Key.UpArrow);
            Assert.Equal(0, Ship.X);
            Assert.Equal(0, Ship.Y);
            Hold(Key.D, Key.S);
            Assert.Equal(740, Ship.X);
            Assert.Equal(570, Ship.Y);
        }

        [Fact]
        public void EnemiesComeInFlyLeftAndAreDropped()
        {
            StartGame();
            var generator = Field<EnemyGenerator>("_enemyGenerator");
            var speed = typeof(EnemyGenerator).GetField("_speed", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(2.5, (double)speed.GetValue(generator));

            // The first spawns 25 to 49 ticks into the game, at the right edge.
            Tick(24);
            Assert.Empty(Enemies);
            // After 49 ticks in all, the one enemy has moved between 1 and 25 steps from 800,
            // hence the range below.
            Tick(25);
            var enemy = Assert.Single(Enemies);
            Assert.InRange(enemy.X, 800 - 25 * enemy.Speed, 800 - enemy.Speed);

            var x = enemy.X;
            Tick();
            Assert.Equal(x - enemy.Speed, enemy.X, 6);
            // The base speed has risen by 0.0005 a tick in play.
            Assert.Equal(2.5 + 50 * 0.0005, (double)speed.GetValue(generator), 6);

            enemy.X = -40;
            Tick();
            Assert.Contains(enemy, Enemies);
            // At -40 the enemy is kept and at -49 it is dropped.
            enemy.X = -49;
            Tick();
            Assert.DoesNotContain(enemy, Enemies);
        }

        [Fact]
        public void EnemiesThatHitTheShipExplodeAndCostOneHeartATick()
        {
            StartGame();
            // Both enemies overlap the ship at 25,200, yet the tick below removes only one heart,
            // 5 to 4, while both explode.
            var first = new Enemy(2.5) { X = 40, Y = 200 };
            var second = new Enemy(2.5) { X = 45, Y = 210 };
            Enemies.Add(first);
            Enemies.Add(second);

            Tick();

            Assert.Empty(Enemies);
            Assert.Equal(4, Health.Health);
            Assert.Equal(2, Explosions.Count);
            // The explosion is placed 26 right and 23 down from the enemy that caused it.
            Assert.Contains(Explosions, e => e.X == first.X + 26 && e.Y == first.Y + 23);

            // With one heart left, a single hit is enough to move the game into Dying.
            Health.Health = 1;
            Enemies.Add(new Enemy(2.5) { X = 40, Y = 200 });
            Tick();
            Assert.Equal(GameState.Dying, Program.State);
        }

        [Fact]
        public void ExplosionEndsAfterOneHundredTicks()
        {
            StartGame();
            Health.Health = 1000;
            Enemies.Add(new Enemy(2.5) { X = 40, Y = 200 });
            Tick();
            var explosion = Assert.Single(Explosions);

            // The explosion was made on the tick above; it survives 99 more and is gone on the
            // 100th.
            Tick(99);
            Assert.Contains(explosion, Explosions);
            Tick();
            Assert.DoesNotContain(explosion, Explosions);
        }

        [Fact]
        public void ScoreRisesOnlyInPlay()
        {
            // On the start screen ticks add nothing, while in play each tick adds 10: 10 ticks
            // give 100.
            Tick(10);
            Assert.Equal(0, Score.CurrentScore);

            StartGame();
            Tick(10);
            Assert.Equal(100, Score.CurrentScore);

            Program.ChangeState(GameState.Dying);
            Tick(10);
            Assert.Equal(100, Score.CurrentScore);
        }

        [Fact]
        public void DyingReturnsToStartAndSavesOnlyAHigherScore()
        {
            File.WriteAllText(HighScoreFile, "1000");
            Program.ChangeState(GameState.Start);
            // 900 is below the saved 1000, so the file keeps 1000; 5000 is higher, so it is
            // written and shown.
            Die(900);
            Assert.Equal("1000", File.ReadAllText(HighScoreFile));

            Die(5000);
            Assert.Equal("5000", File.ReadAllText(HighScoreFile));
            Assert.Equal(5000, HighScore);
        }

        [Fact]
        public void MTurnsTheMusicOffAndOnInPlayOnly()
        {
            var isMusicEnabled = typeof(Program).GetField("_isMusicEnabled", PrivateStatic);
            // On the start screen M leaves the music on.
            Press(Key.M, true);
            Press(Key.M, false);
            Assert.True((bool)isMusicEnabled.GetValue(null));

            StartGame();
            Press(Key.M, true);
            Press(Key.M, false);
            // In play the key-down switches it off and the key-up does not switch it back; the
            // next key-down turns it on again.
            Assert.False((bool)isMusicEnabled.GetValue(null));
            Press(Key.M, true);
            Assert.True((bool)isMusicEnabled.GetValue(null));
        }

        private static void StartGame()
        {
            Press(Key.Space, true);
            Tick();
            // Space is released so that later ticks do not see it still held.
            Press(Key.Space, false);
        }

        /// <summary>
        /// Ends a game with the score and waits out the 500 ticks of dying.
        /// </summary>
        private static void Die(int score)
        {
            StartGame();
            Score.CurrentScore = score;
            Program.ChangeState(GameState.Dying);
            // After 499 ticks the game is still dying; the 500th tick returns it to Start.
            Tick(499);
            Assert.Equal(GameState.Dying, Program.State);
            Tick();
            Assert.Equal(GameState.Start, Program.State);
        }

        /// <summary>
        /// Returns how far one tick moves the ship horizontally.
        /// </summary>
        private static double StepX()
        {
            var x = Ship.X;
            Tick();
            return Ship.X - x;
        }

        private static void Hold(Key first, Key second)
        {
            Press(first, true);
            Press(second, true);
            // Long enough to turn from full speed the other way and cross the screen.
            Tick(500);
            Press(first, false);
            Press(second, false);
        }

        private static void Tick(int times = 1)
        {
            for (var n = 0; n < times; n++)
            {
                // The sender is null, as Events.Run passes it.
                Call("ApplicationTickEventHandler", null, new TickEventArgs());
            }
        }

        private static void Press(Key key, bool down)
        {
            Call("KeyboardEventHandler", null, new KeyboardEventArgs(key, down));
        }

        private static T Field<T>(string name)
        {
            // GetField returns null for a name Program does not have, which ends in a
            // NullReferenceException here.
            return (T)typeof(Program).GetField(name, PrivateStatic).GetValue(null);
        }

        private static void Call(string name, params object[] args)
        {
            typeof(Program).GetMethod(name, PrivateStatic).Invoke(null, args);
        }
    }
}

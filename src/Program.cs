/*
 * Opens an 800 by 600 window, builds the game objects and runs a tick loop that redraws the whole
 * scene each frame. Each tick clears the screen, updates all objects, checks the ship against
 * enemies while playing, then draws the objects in list order. The state, the key table and the
 * random generator here are read by the other objects. ChangeState resets or saves state as the
 * game moves between the start menu, play and the dying pause.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SdlDotNet.Audio;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace Minima
{
    class Program
    {
        /// <summary>
        /// GameState's default is Start, its first member, so the start menu shows first.
        /// </summary>
        public static GameState State { get; private set; }

        private static readonly List<GameObject> GameObjects = new List<GameObject>();

        private static readonly List<Building> Buildings = new List<Building>();

        private static Surface _video;

        private static Moon _moon;

        private static EnemyGenerator _enemyGenerator;

        private static Ship _ship;

        private static ExplosionManager _explosionManager;

        private static HealthMeter _healthMeter;

        private static Score _score;

        private static StartMenu _startMenu;
        
        /// <summary>
        /// One generator shared by every object for spawn timing, positions and building looks.
        /// </summary>
        public static readonly Random RandomNumber = new Random();

        private static readonly Sound ExplosionSound = new Sound("sounds\\explosion.wav") { Volume = 64 };

        private static readonly Music Song = new Music("sounds\\song.wav");

        /// <summary>
        /// Toggled with M during play; ChangeState checks it before fading music in.
        /// </summary>
        private static bool _isMusicEnabled = true;

        /// <summary>
        /// Holds the last up or down state of each key seen; Ship and StartMenu poll it. A key
        /// never pressed has no entry, which is why readers check ContainsKey first.
        /// </summary>
        public static Dictionary<Key, bool> KeyStates = new Dictionary<Key, bool>();

        public Program()
        {
            State = GameState.Start;
        }

        public static void Main(string[] args)
        {
            _video = Video.SetVideoMode(800, 600, false, false, false, true);
            Video.WindowCaption = "Minima";

            CreateGameObjects();

            Events.Tick += ApplicationTickEventHandler;
            Events.KeyboardDown += KeyboardEventHandler;
            Events.KeyboardUp += KeyboardEventHandler;
            Events.Quit += ApplicationQuitEventHandler;

            // Movement is applied per tick, so speeds throughout the game are tied to this frame
            // rate.
            Events.TargetFps = 120;

            MusicPlayer.Volume = 25;
            MusicPlayer.Load(Song);

            // Blocks here, raising Tick events until the application quits.
            Events.Run();
        }
        private static void CreateGameObjects()
        {
            _moon = new Moon();
            for (var n = 0; n < 6; n++)
            {
                Buildings.Add(new Building { X = n * 160 });
            }
            _enemyGenerator = new EnemyGenerator();
            _ship = new Ship();
            _explosionManager = new ExplosionManager();
            _healthMeter = new HealthMeter();
            _score = new Score();
            _startMenu = new StartMenu();
            // List order is draw order: the moon and buildings first, and the start menu last so
            // its overlay covers everything.
            GameObjects.Add(_moon);
            GameObjects.AddRange(Buildings);
            GameObjects.Add(_enemyGenerator);
            GameObjects.Add(_ship);
            GameObjects.Add(_explosionManager);
            GameObjects.Add(_healthMeter);
            GameObjects.Add(_score);
            GameObjects.Add(_startMenu);
        }
        
        private static void ApplicationTickEventHandler(object sender, TickEventArgs args)
        {
            _video.Fill(Color.FromArgb(33, 27, 75));
            foreach (var gameObject in GameObjects)
            {
                gameObject.Update();
            }
            if (State == GameState.Play)
            {
                // ToList takes a snapshot, so enemies can be removed from the live list in the
                // loop below.
                var collidedEnemies = _enemyGenerator.Enemies.Where(e => e.GetCollisionRectangle().IntersectsWith(_ship.GetCollisionRectangle())).ToList();
                if (collidedEnemies.Any())
                {
                    foreach (var collidedEnemy in collidedEnemies)
                    {
                        _enemyGenerator.Enemies.Remove(collidedEnemy);
                        _explosionManager.Explosions.Add(new Explosion(collidedEnemy.X + 26, collidedEnemy.Y + 23));
                        ExplosionSound.Play();
                    }

                    // Health drops once per tick with any hit, even if several enemies collide at
                    // once.
                    _healthMeter.Health -= 1;
                    if (_healthMeter.Health <= 0)
                    {
                        // Entering Dying stops spawning, scoring and ship drawing; Ship then
                        // counts down and returns the game to Start.
                        ChangeState(GameState.Dying);
                    }
                }
            }
            foreach (var gameObject in GameObjects)
            {
                gameObject.Draw(_video);
            }
            _video.Update();

        }

        public static void ChangeState(GameState state)
        {
            State = state;
            switch (state)
            {
                case GameState.Play:
                    _ship.Initialize();
                    _enemyGenerator.Initialize();
                    _healthMeter.Health = 5;
                    _score.CurrentScore = 0;
                    if (_isMusicEnabled)
                    {
                        // Passing -1 loops the song, which fades in over 2000 ms.
                        MusicPlayer.FadeIn(-1, 2000);
                    }
                    break;

                case GameState.Start:
                    // The high score is saved before Initialize reloads it, so the menu shows a
                    // new record. CurrentScore is kept until the next Play resets it.
                    _startMenu.UpdateHighScore(_score.CurrentScore);
                    _startMenu.Initialize();
                    if (MusicPlayer.IsPlaying)
                    {
                        MusicPlayer.Fadeout(2000);
                    }
                    break;
            }
        }

        private static void KeyboardEventHandler(object sender, KeyboardEventArgs args)
        {
            switch (args.Key)
            {
                case Key.Escape:
                    Events.QuitApplication();
                    break;
                case Key.M:
                    // Only key presses during play toggle music; key releases are ignored.
                    if (args.Down && State == GameState.Play)
                    {
                        _isMusicEnabled = !_isMusicEnabled;
                        if (_isMusicEnabled && !MusicPlayer.IsPlaying)
                        {
                            MusicPlayer.FadeIn(-1, 2000);
                        }
                        else if (!_isMusicEnabled && MusicPlayer.IsPlaying)
                        {
                            MusicPlayer.Fadeout(2000);
                        }
                    }
                    break;
            }
            // Recorded for every key, including Escape and M.
            KeyStates[args.Key] = args.Down;
        }

        private static void ApplicationQuitEventHandler(object sender, QuitEventArgs args)
        {
            Events.QuitApplication();
        }
    }

    enum GameState
    {
        Start,
        Play,
        Dying
    }
}

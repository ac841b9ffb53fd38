/*
 * The title overlay shown in the Start state. It renders its fixed text once, shows the stored
 * high score and switches to play while Space is held. The high score lives in highscore.hi:
 * UpdateHighScore writes a better score there, and Initialize reads it back and re-renders its
 * text, so they must be called in that order.
 */
using System.Drawing;
using System.IO;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Input;
using Font = SdlDotNet.Graphics.Font;

namespace Minima
{
    class StartMenu : GameObject
    {
        private static readonly Font ConsolaMonoBoldLarge = new Font("fonts\\ConsolaMono-Bold.ttf", 128);
        private static readonly Font ConsolaMonoBoldSmall = new Font("fonts\\ConsolaMono-Bold.ttf", 32);
        private static readonly Font ConsolaMonoBoldSmallest = new Font("fonts\\ConsolaMono-Bold.ttf", 24);
        private static readonly Surface TitleText = ConsolaMonoBoldLarge.Render("MINIMA", Color.White);
        private static readonly Surface Controls1 = ConsolaMonoBoldSmallest.Render("Use Arrow Keys or W, A, S, D", Color.Yellow);
        private static readonly Surface Controls2 = ConsolaMonoBoldSmallest.Render("to Avoid Enemy Ships", Color.Yellow);
        private static readonly Surface PressSpace = ConsolaMonoBoldSmall.Render("Press Space Key to Start", Color.White);

        private static Surface _highScoreText;

        private static int _highScore;

        public StartMenu()
        {
            Initialize();
        }

        public void Initialize()
        {
            // Without the file the score keeps its last value, zero on first run; int.Parse throws
            // if the file holds anything other than an integer.
            if (File.Exists("highscore.hi"))
            {
                _highScore = int.Parse(File.ReadAllText("highscore.hi"));
            }
            // The ",8" pads the number to eight characters, right-aligned.
            _highScoreText = ConsolaMonoBoldSmall.Render($"HIGH SCORE: {_highScore, 8}", Color.GreenYellow);
        }

        public void UpdateHighScore(int score)
        {
            // Only a strictly higher score is written; _highScore itself is refreshed by the next
            // Initialize.
            if (score > _highScore)
            {
                File.WriteAllText("highscore.hi", score.ToString());
            }
        }

        public override void Update()
        {
            if (Program.State == GameState.Start)
            {
                if (Program.KeyStates.ContainsKey(Key.Space) && Program.KeyStates[Key.Space])
                {
                    Program.ChangeState(GameState.Play);
                }
            }
        }

        public override void Draw(Surface video)
        {
            if (Program.State == GameState.Start)
            {
                // An alpha of 128 dims the running scene behind the text by about half.
                video.Draw(new Box(new Point(), new Size(800, 600)), Color.FromArgb(128, 0, 0, 0), false, true);
                video.Blit(_highScoreText, new Point(210, 100));
                video.Blit(TitleText, new Point(170, 150));
                video.Blit(Controls1, new Point(200, 350));
                video.Blit(Controls2, new Point(250, 380));
                video.Blit(PressSpace, new Point(170, 450));

            }
        }
    }
}

using System.Drawing;
using SdlDotNet.Graphics;
using Font = SdlDotNet.Graphics.Font;

namespace Minima
{
    /// <summary>
    /// Score rises 10 per tick in play, about 1200 per second at 120 fps.
    /// </summary>
    class Score : GameObject
    {
        private static readonly Font ConsolaMonoBold = new Font("fonts\\ConsolaMono-Bold.ttf", 32);

        /// <summary>
        /// Only reset when a game starts, so the last score stays shown on the start screen.
        /// </summary>
        public int CurrentScore { get; set; }

        public override void Update()
        {
            if (Program.State == GameState.Play)
            {
                CurrentScore += 10;
            }
        }

        public override void Draw(Surface video)
        {
            // Text is rendered again every frame because the score changes each tick, and freed
            // once blitted so the native surfaces do not pile up.
            using (var drawScore = ConsolaMonoBold.Render($"SCORE: {CurrentScore, 8}", Color.White))
            {
                video.Blit(drawScore, new Point(480, 15));
            }
        }
    }
}

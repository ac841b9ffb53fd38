/*
 * Spawns enemies at random intervals while playing and raises their base speed a little each tick.
 * In every state it moves existing enemies and drops those that have left the screen.
 */
using System.Collections.Generic;
using SdlDotNet.Graphics;

namespace Minima
{
    class EnemyGenerator : GameObject
    {
        private int _spawnInterval;

        private int _spawnTimer;

        private double _speed;
        
        public readonly List<Enemy> Enemies = new List<Enemy>();

        public EnemyGenerator()
        {
            Initialize();
        }

        public void Initialize()
        {
            _speed = 2.5;
            SetSpawnInterval();
            _spawnTimer = _spawnInterval;
        }

        private void SetSpawnInterval()
        {
            // This gives a new enemy every 25 to 49 ticks.
            _spawnInterval = Program.RandomNumber.Next(25, 50);
        }

        public override void Update()
        {
            if (Program.State == GameState.Play)
            {
                _spawnTimer--;
                if (_spawnTimer <= 0)
                {
                    Enemies.Add(new Enemy(_speed));
                    SetSpawnInterval();
                    _spawnTimer += _spawnInterval;
                }
                // Over 1000 played ticks the base speed grows by 0.5, so later enemies are faster.
                _speed += 0.0005;
            }
            // Enemies to drop are gathered first, because removing from a List while foreach walks
            // it throws.
            var enemiesToRemove = new List<Enemy>();
            foreach (var enemy in Enemies)
            {
                enemy.Update();
                // An enemy is dropped once it is more than 50 pixels past the left edge.
                if (enemy.X < -50)
                {
                    enemiesToRemove.Add(enemy);
                }
            }
            foreach (var enemyToRemove in enemiesToRemove)
            {
                Enemies.Remove(enemyToRemove);
            }
        }

        public override void Draw(Surface video)
        {
            foreach (var enemy in Enemies)
            {
                enemy.Draw(video);
            }
        }
    }
}

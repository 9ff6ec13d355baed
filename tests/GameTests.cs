/*
 * Drives real rounds on the thread Play.Run provides. Each test builds a screen or a Game1 through
 * Play, feeds it fixed GameTime steps and made-up or real mouse input, then reads public fields,
 * and private ones through reflection, to check the outcome. Program.masterGame is shared and
 * outlives each test, so every test sets the screen it needs as ChildGame before updating it.
 * Play.Creature and Play.NoCreatures keep enemyCount in step with the enemies list, so counts stay
 * consistent.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace TribbleExtinction.Tests
{
    /// <summary>One test for each thing the game does in play, driving the game's own classes.</summary>
    public class GameTests
    {
        /// <summary>
        /// Short names for the button states passed to Play.Mouse, left button first, then right.
        /// </summary>
        const ButtonState Down = ButtonState.Pressed, Up = ButtonState.Released;

        [Fact]
        public void TitleOpensTheTutorialOnAReleaseAfterItsGraceSecond() => Play.Run(() =>
        {
            MasterGame master = Program.masterGame;
            master.ChildGame = null;
            master.RunOneFrame();
            GenericGame title = master.ChildGame;
            Assert.IsType<TitleGame>(title);

            // Each Click feeds two updates, so this release lands at 0.4 s of fed time, inside the
            // grace second, and the test expects the title to stay.
            Play.Click(title, 0.2);
            Assert.Same(title, master.ChildGame);
            // Fed time reaches 1.4 s at this release, past the grace second, so the tutorial
            // opens.
            Play.Click(title, 0.5);
            Assert.IsType<TutorialGame>(master.ChildGame);
        });

        [Fact]
        public void TutorialStartsARoundOnAReleaseAfterItsGraceSecond() => Play.Run(() =>
        {
            TutorialGame tutorial = new TutorialGame();
            tutorial.Initialize();
            Program.masterGame.ChildGame = tutorial;

            // Timer starts at 1 and loses 0.4 per update: the press leaves 0.6 and the release
            // 0.2, which is not below 0, so no round starts.
            Play.Click(tutorial, 0.4);
            Assert.Same(tutorial, Program.masterGame.ChildGame);
            // Here the press drops Timer to -0.2 and the release to -0.6, so the release starts a
            // round; that round must also be Program.game and start with 50 creatures.
            Play.Click(tutorial, 0.4);
            Game1 round = Assert.IsType<Game1>(Program.masterGame.ChildGame);
            Assert.Same(round, Program.game);
            Assert.Equal(50, round.enemies.Count);
        });

        [Fact]
        public void DroneFliesWithMomentumSlowsByBitesAndStaysInItsBox() => Play.Run(() =>
        {
            Player player = Play.Round().myPlayer;
            // Sixty frames with D held reach what the test takes as the top speed of 1.5 and carry
            // the drone past x = 100.
            for (int i = 0; i < 60; i++)
                player.update(new KeyboardState(Keys.D), Play.Time(1 / 60.0));
            Assert.Equal(1.5f, player.droneVelocity.X, 3);
            Assert.True(player.dronePos.X > 100);

            // One frame with no keys takes 0.1 off the speed; the twenty frames after it are more
            // than the fourteen such steps that 1.4 needs, and the test expects a full stop.
            player.update(new KeyboardState(), Play.Time(1 / 60.0));
            Assert.Equal(1.4f, player.droneVelocity.X, 3);
            for (int i = 0; i < 20; i++)
                player.update(new KeyboardState(), Play.Time(1 / 60.0));
            Assert.Equal(Vector2.Zero, player.droneVelocity);

            // With seven bites held, a frame of Down is expected to cut a speed of 1.5 to 0.5.
            player.droneCorruptionCount = 7;
            player.droneVelocity.Y = 1.5f;
            player.update(new KeyboardState(Keys.Down), Play.Time(1 / 60.0));
            Assert.Equal(0.5f, player.droneVelocity.Y, 3);

            // 800 frames toward the top left must end on the corner at (10, 10), not past it.
            for (int i = 0; i < 800; i++)
                player.update(new KeyboardState(Keys.Left, Keys.Up), Play.Time(1 / 60.0));
            Assert.Equal(new Vector2(10, 10), player.dronePos);
        });

        [Fact]
        public void DroneOnANodeFillsItsBarAndTheEmptiedNodeMoves() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            Player player = game.myPlayer;
            Node node = game.NodeList[0];
            SpriteBatch batch = new SpriteBatch(Program.masterGame.GraphicsDevice);
            // The node's private type is set by reflection, so each colour is tried on the same
            // node.
            foreach (NodeColor colour in new[] { NodeColor.red, NodeColor.green, NodeColor.blue })
            {
                typeof(Node).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(node, colour);
                Vector3 before = new Vector3(player.ResourceRed, player.ResourceGreen, player.ResourceBlue);
                Vector2 start = Play.Get<Vector2>(node, "position");
                // Holds the drone on the node's start position for up to 50 frames of 0.05 s,
                // until the node moves away; render runs every frame too, inside a Begin and End
                // pair.
                for (int i = 0; i < 50 && Play.Get<Vector2>(node, "position") == start; i++)
                {
                    player.dronePos = start;
                    node.update(Play.Time(0.05));
                    batch.Begin();
                    node.render(batch, Play.Time(0.05));
                    batch.End();
                }
                Assert.NotEqual(start, Play.Get<Vector2>(node, "position"));
                // The gain's length equals its own colour's part only when the other two parts are
                // zero: a red gain of (8, 0, 0) passes, while (8, 1, 0) fails.
                Vector3 gain = new Vector3(player.ResourceRed, player.ResourceGreen, player.ResourceBlue) - before;
                Assert.Equal(gain.Length(), colour == NodeColor.red ? gain.X : colour == NodeColor.green ? gain.Y : gain.Z);
                Assert.True(gain.Length() >= 8);
            }
            Assert.NotEmpty(game.EffectList);
        });

        [Fact]
        public void CreaturesSpawnUpToTheCapAndEightBitesCostADrone() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            // 0.31 s of update is expected to add five creatures to the starting 50, in both the
            // list and enemyCount.
            game.Update(Play.Time(0.31));
            Assert.Equal(55, game.enemies.Count);
            Assert.Equal(55, game.enemyCount);
            // Fills to 500 by hand; a further update must not add more, so 500 is the cap.
            while (game.enemyCount < 500)
                Play.Creature(game, 800, 500);
            game.Update(Play.Time(0.31));
            Assert.Equal(500, game.enemyCount);

            Play.NoCreatures(game);
            Player player = game.myPlayer;
            // Seven creatures on the drone for two frames must not send it back to (48, 48); an
            // eighth does, and the drone count falls to 4.
            player.dronePos = new Vector2(400, 400);
            for (int i = 0; i < 7; i++)
                Play.Creature(game, 400, 400);
            game.Update(Play.Time(1 / 60.0));
            game.Update(Play.Time(1 / 60.0));
            Assert.NotEqual(new Vector2(48, 48), player.dronePos);

            Play.Creature(game, player.dronePos.X, player.dronePos.Y);
            // Moves every creature, the eighth included, onto the drone so all eight can bite in
            // the next frames.
            foreach (Enemy e in game.enemies)
                e.pos = player.dronePos;
            game.Update(Play.Time(1 / 60.0));
            game.Update(Play.Time(1 / 60.0));
            Assert.Equal(new Vector2(48, 48), player.dronePos);
            Assert.Equal(4, Play.Get<int>(player, "drones"));

            FieldInfo angle = typeof(Enemy).GetField("angle", BindingFlags.NonPublic | BindingFlags.Instance);
            // One creature left of the screen heading left (cos -2.5 is below 0) and one at x =
            // 906 heading right (cos -0.5 is above 0); after one update each must point back
            // toward the screen.
            foreach ((float x, float heading) in new[] { (-10f, -2.5f), (906f, -0.5f) })
            {
                Enemy atEdge = Play.Creature(game, x, 400);
                angle.SetValue(atEdge, heading);
                atEdge.update(Play.Time(1 / 60.0), player.dronePos);
                Assert.Equal(x < 0, Math.Cos((float)angle.GetValue(atEdge)) > 0);
            }
        });

        [Fact]
        public void RedGunClearsNearTheShotAndSpendsThreeRed() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            Play.NoCreatures(game);
            // The creature at x = 590 is expected to go, the one at 600 to stay, and the one at
            // (150, 80), far from the shot, to stay.
            Play.Creature(game, 590, 400);
            Enemy missed = Play.Creature(game, 600, 400);
            Enemy nearBase = Play.Creature(game, 150, 80);
            RedGun gun = new RedGun(game);
            // 0.755 s of idle updates come before the first left click.
            for (int i = 0; i < 5; i++)
                gun.update(Play.Mouse(500, 400, Up, Up), Play.Time(0.151));
            gun.update(Play.Mouse(500, 400, Down, Up), Play.Time(1 / 60.0));
            Assert.Equal(new[] { missed, nearBase }, game.enemies);
            // The shot leaves 7 red and one effect.
            Assert.Equal(7, game.myPlayer.ResourceRed);
            Assert.Single(game.EffectList);
            // Two more clicks 0.151 s apart must fire nothing, so red stays at 7.
            for (int i = 0; i < 2; i++)
                gun.update(Play.Mouse(600, 400, Down, Up), Play.Time(0.151));
            Assert.Equal(7, game.myPlayer.ResourceRed);

            // A shot at (150, 80), near the base, is expected to clear nothing.
            new RedGun(game).update(Play.Mouse(150, 80, Down, Up), Play.Time(1 / 60.0));
            Assert.Equal(2, game.enemies.Count);
            // With 2 red, below the cost of 3, no shot is fired and nothing is spent.
            game.myPlayer.ResourceRed = 2;
            new RedGun(game).update(Play.Mouse(600, 400, Down, Up), Play.Time(1 / 60.0));
            Assert.Equal(2, game.enemies.Count);
            Assert.Equal(2, game.myPlayer.ResourceRed);
        });

        [Fact]
        public void GreenGunPoisonsAndAPoisonedCreatureDiesPoisoningItsNeighbours() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            Play.NoCreatures(game);
            Enemy hit = Play.Creature(game, 500, 400);
            Enemy neighbour = Play.Creature(game, 525, 400);
            Enemy far = Play.Creature(game, 700, 400);
            GreenGun gun = new GreenGun(game);
            // About 2.27 s of idle updates come before the right click.
            for (int i = 0; i < 15; i++)
                gun.update(Play.Mouse(500, 400, Up, Up), Play.Time(0.151));
            gun.update(Play.Mouse(500, 400, Up, Down), Play.Time(1 / 60.0));
            Assert.True(hit.poisoned);
            // The neighbour, 25 away, is not poisoned by the shot itself.
            Assert.False(neighbour.poisoned);
            Assert.Equal(7, game.myPlayer.ResourceGreen);
            for (int i = 0; i < 2; i++)
                gun.update(Play.Mouse(500, 400, Up, Down), Play.Time(0.151));
            Assert.Equal(7, game.myPlayer.ResourceGreen);

            // One frame of poison takes the hit creature to 96 life; set to 4, it dies in the next
            // frame.
            game.Update(Play.Time(1 / 60.0));
            Assert.Equal(96, hit.life);
            hit.life = 4;
            game.Update(Play.Time(1 / 60.0));
            Assert.DoesNotContain(hit, game.enemies);
            // Two creatures remain, and the death poisons the neighbour 25 away but not the one
            // 200 away.
            Assert.Equal(2, game.enemyCount);
            Assert.True(neighbour.poisoned);
            Assert.False(far.poisoned);
        });

        [Fact]
        public void BlueShieldClearsAroundTheBaseOnlyWhenClickedNearIt() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            Play.NoCreatures(game);
            Play.Creature(game, 200, 200);
            Enemy outside = Play.Creature(game, 300, 300);
            // A click at (400, 400), away from the base, must leave both creatures.
            new BlueGun(game, game.myPlayer.shipPosition).update(Play.Mouse(400, 400, Down, Up), Play.Time(1 / 60.0));
            Assert.Equal(2, game.enemies.Count);

            // A click at (90, 90) clears the creature at (200, 200) but not the one at (300, 300),
            // leaving 7 blue.
            new BlueGun(game, game.myPlayer.shipPosition).update(Play.Mouse(90, 90, Down, Up), Play.Time(1 / 60.0));
            Assert.Equal(new[] { outside }, game.enemies);
            Assert.Equal(7, game.myPlayer.ResourceBlue);
        });

        [Fact]
        public void FullBarsStopSpawningSweepTheCreaturesAndShowWin() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            // With every bar at 80, up to 4 s of updates run, stopping once the round hands over
            // to another screen.
            game.myPlayer.ResourceRed = game.myPlayer.ResourceGreen = game.myPlayer.ResourceBlue = 80;
            for (int i = 0; i < 40 && Program.masterGame.ChildGame == game; i++)
                game.Update(Play.Time(0.1));
            Assert.Equal(0, game.enemyRate);
            Assert.True(game.enemies.Count < 10);
            TitleGame end = Assert.IsType<TitleGame>(Program.masterGame.ChildGame);
            // ContentManager caches loaded assets, so loading Win again returns the very texture
            // the end screen holds.
            Assert.Same(Program.masterGame.Content.Load<Texture2D>("Win"), end.Background);
        });

        [Fact]
        public void TooManyBitesOrNoDronesLeftShowLoseAfterTheDeathTimer() => Play.Run(() =>
        {
            void EndsOnLose(Game1 game)
            {
                // After these 2.9 s the round must still run with its music stopped, then give way
                // to the Lose title within 0.2 s more.
                for (int i = 0; i < 29; i++)
                    game.Update(Play.Time(0.1));
                Assert.Same(game, Program.masterGame.ChildGame);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                game.Update(Play.Time(0.2));
                TitleGame end = Assert.IsType<TitleGame>(Program.masterGame.ChildGame);
                Assert.Same(Program.masterGame.Content.Load<Texture2D>("Lose"), end.Background);
            }

            Game1 bitten = Play.Round();
            Play.NoCreatures(bitten);
            // Fifty-one creatures at (80, 80), by the base, make the too-many-bites case.
            for (int i = 0; i < 51; i++)
                Play.Creature(bitten, 80, 80);
            bitten.Update(Play.Time(0.1));
            EndsOnLose(bitten);

            Game1 droneless = Play.Round();
            Play.NoCreatures(droneless);
            // Five times over, eight fresh creatures bite the drone for two frames, each time
            // costing a drone, until none are left.
            for (int lost = 0; lost < 5; lost++)
            {
                droneless.myPlayer.dronePos = new Vector2(400, 400);
                Play.NoCreatures(droneless);
                for (int i = 0; i < 8; i++)
                    Play.Creature(droneless, 400, 400);
                droneless.Update(Play.Time(1 / 60.0));
                droneless.Update(Play.Time(1 / 60.0));
            }
            // Clears the last eight so only the lack of drones ends the round.
            Play.NoCreatures(droneless);
            EndsOnLose(droneless);
        });

        [Fact]
        public void MusicLoopsAndAFinishedEffectLeavesTheList() => Play.Run(() =>
        {
            Game1 game = Play.Round();
            Assert.True(MediaPlayer.IsRepeating);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // A blood splat must still be listed after 0.5 s of draw time and be gone after 0.6 s
            // more, 1.1 s in all.
            game.effectLibrary.CreateBloodSplat(new Vector2(300, 300));
            game.Draw(Play.Time(0.5));
            Assert.Single(game.EffectList);
            game.Draw(Play.Time(0.6));
            Assert.Empty(game.EffectList);
        });
    }
}

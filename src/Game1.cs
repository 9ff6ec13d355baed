/*
 * Runs the main play screen: each update moves the player, wears down and removes dying enemies,
 * drains resource nodes, spawns new enemies, then lets the three guns read the mouse and fire. The
 * enemies and NodeList lists are public, and the guns and Node reach them through Program.game.
 * That means Initialize must set Program.game before building any of them. Draw layers the
 * background, nodes, player, guns, enemies, effects and crosshair in one immediate batch. When the
 * player's win or death timer drops below zero, the screen builds a TitleGame with a Win or Lose
 * picture and hands it to Program.masterGame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    public class Game1 : GenericGame
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public World gameWorld;

        public Player myPlayer;
        public List<Enemy> enemies;
        public List<Effect> EffectList;
        public List<Node> NodeList;
        public EffectLibrary effectLibrary;

        /// <summary>
        /// Shared random source; Node, Tile and World read it through Program.game.rand.
        /// </summary>
        public RandomGood rand;

        RedGun myRedGun;
        GreenGun myGreenGun;
        BlueGun myBlueGun;

        Texture2D firingTex1;
        Texture2D firingTex2;
        Texture2D flashTex;
        Vector2 firingTar;
        int nodeCount;
        int tileSize;
        /// <summary>
        /// Tracks the length of enemies and is the loop bound in Update and Draw, so any code that
        /// adds or removes an enemy must change it too, as RedGun.fire does.
        /// </summary>
        public int enemyCount;
        int enemyMax;
        public int enemyRate;
        int enemyDead;

        Song music;

        SoundEffect groupDyingSound;

        /// <summary>
        /// Seconds gathered toward the next spawn batch; Update takes 0.3 off per batch, so
        /// leftover time carries over.
        /// </summary>
        float enemyProgress;
        Texture2D background;

        public Game1()
        {
            rand = new RandomGood();
            // Starts the random sequence at the time of day in seconds, wrapped by rand.count; at
            // 01:02:03 that is 3 + 2*60 + 3600 = 3723 before wrapping.
            rand.pos = (DateTime.Now.Second + DateTime.Now.Minute * 60 + DateTime.Now.Hour * 3600) % rand.count;
        }

        public override void Initialize()
        {
            // Must come first: the Enemy and Node constructors below read Program.game.rand and
            // Program.game.NodeList.
            Program.game = this;
            graphics = Program.masterGame.graphics;
            spriteBatch = Program.masterGame.spriteBatch;

            graphics.PreferredBackBufferWidth = 896;
            graphics.PreferredBackBufferHeight = 640;
            graphics.ApplyChanges();

            tileSize = 32;
            enemyMax = 500;
            nodeCount = 6;
            enemyCount = 50;
            enemyRate = 5;
            enemyDead = 0;
            gameWorld = new World(this, 896, 640, tileSize);
            myPlayer = new Player(this, tileSize);
            EffectList = new List<Effect>();
            effectLibrary = new EffectLibrary();
            enemies = new List<Enemy>();
            NodeList = new List<Node>();

            myRedGun = new RedGun(this);
            myGreenGun = new GreenGun(this);
            // Built after myPlayer because it is given the ship position.
            myBlueGun = new BlueGun(this, myPlayer.shipPosition);
            for (int i = 0; i < enemyCount; i++)
            {
                Enemy enemy = new Enemy(this, tileSize);
                enemy.pos = new Vector2(Program.game.rand.Next(100, 800), Program.game.rand.Next(100, 550));
                enemies.Add(enemy);
            }
            // Each new Node checks its spot against those already in NodeList, so the list has to
            // exist and is filled one node at a time.
            for (int i = 0; i < nodeCount; i++)
            {
                NodeList.Add(new Node());
            } 
            firingTex1 = Program.masterGame.Content.Load<Texture2D>("crosshairs");
            firingTex2 = Program.masterGame.Content.Load<Texture2D>("crosshairs_blue");
            flashTex = Program.masterGame.Content.Load<Texture2D>("screen_flash");
            // Replaces the master batch taken above with one owned by this screen; Update disposes
            // it when it switches to the next screen.
            spriteBatch = new SpriteBatch(Program.masterGame.GraphicsDevice);
            music = Program.masterGame.Content.Load<Song>("CheerfulRhythmBGM");
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(music);
            groupDyingSound = Program.masterGame.Content.Load<SoundEffect>("GroupSkugDeath");
            background = Program.masterGame.Content.Load<Texture2D>("background");
            Program.masterGame.IsMouseVisible = false;
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            enemyProgress += (float)gameTime.ElapsedGameTime.TotalSeconds;
            KeyboardState keystate = Keyboard.GetState();
            myPlayer.update(keystate, gameTime);
            // Walks backwards so RemoveAt(i) does not shift enemies still to be visited.
            for (int i = enemyCount - 1; i >= 0; i--)
            {
                // Poison is never cleared here, so it keeps taking 4 life each update until the
                // enemy is removed.
                if (enemies[i].poisoned)
                    enemies[i].life -= 4;
                if (enemies[i].life <= 0)
                {
                    // Spreads poison to enemies within 30 pixels and stops after four hits. The
                    // dying enemy is at distance 0 and counts itself, so at most three others are
                    // newly poisoned, and deaths chain through dense groups.
                    int count = 0;
                    for (int j = enemyCount - 1; j >= 0; j--)
                    {
                        if (Vector2.DistanceSquared(enemies[i].pos, enemies[j].pos) < 30 * 30)
                        {
                            count++;
                            enemies[j].poisoned = true;
                            if (count >= 4)
                                break;
                        }
                    }
                    effectLibrary.CreatePoisonSplat(enemies[i].pos);
                    enemies.RemoveAt(i);
                    enemyCount--;
                    // Pitch is (r + 1) / 2, between 0.5 and 1.0, so repeated deaths do not all
                    // sound alike.
                    groupDyingSound.Play(0.2f, ((float)rand.NextDouble() + 1) / 2, 0);
                }
                else
                    enemies[i].update(gameTime, myPlayer.dronePos);
            }
            for (int i = 0; i < nodeCount; i++)
            {
                NodeList[i].update(gameTime);
            }

            // Every 0.3 seconds a batch of enemyRate enemies is added while the count is under
            // enemyMax; with 5 per batch that is about 16.7 per second.
            if (enemyProgress > 0.3)
            {
                enemyProgress -= 0.3f;
                if (enemyCount < enemyMax)
                {
                    for (int i = 0; i < enemyRate; i++)
                        enemies.Add(new Enemy(this, tileSize));
                    enemyCount += enemyRate;
                }
            }

            MouseState mouseState = Mouse.GetState();
            // Guns run after the enemy loop, so RedGun removing enemies cannot disturb that loop's
            // indexes.
            myRedGun.update(mouseState, gameTime);
            myGreenGun.update(mouseState, gameTime);
            myBlueGun.update(mouseState, gameTime);
            firingTar = new Vector2(mouseState.X, mouseState.Y);

            base.Update(gameTime);

            // Stops the music while the death timer is below 2.5, ahead of the Lose switch that
            // waits for it to go below zero.
            if (myPlayer.DeathTimer < 2.5f)
                MediaPlayer.Stop();

            if (myPlayer.WinTimer < 0)
            {
                // The next screen is initialized before it becomes ChildGame, since its Draw reads
                // the graphics it sets up; this screen's own batch is then released.
                TitleGame MyGame = new TitleGame();
                MyGame.Background = Program.masterGame.Content.Load<Texture2D>("Win");
                MyGame.Initialize();
                Program.masterGame.ChildGame = MyGame;
                spriteBatch.Dispose();
            }

            if (myPlayer.DeathTimer < 0)
            {
                TitleGame MyGame = new TitleGame();
                MyGame.Background = Program.masterGame.Content.Load<Texture2D>("Lose");
                MyGame.Initialize();
                Program.masterGame.ChildGame = MyGame;
                spriteBatch.Dispose();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Program.masterGame.GraphicsDevice.Clear(Color.CornflowerBlue);

            // Immediate mode draws each sprite in call order, so the order below is the layering:
            // later calls cover earlier ones.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, new Rectangle(0, 0, 896, 640), Color.White);
            for (int i = 0; i < nodeCount; i++)
            {
                NodeList[i].render(spriteBatch, gameTime);
            }
            myPlayer.render(spriteBatch, gameTime);
            myRedGun.render(spriteBatch);
            myGreenGun.render(spriteBatch);
            myBlueGun.render(spriteBatch);
            for (int i = 0; i < enemyCount; i++)
            {
                enemies[i].render(spriteBatch);
            }
            // Backwards so removing an expired effect does not skip the next one; an effect is
            // still drawn in the frame its progress drops below zero.
            for (int i = EffectList.Count - 1; i >= 0; i--)
            {
                EffectList[i].render(spriteBatch, gameTime);
                if (EffectList[i].progress < 0)
                    EffectList.Remove(EffectList[i]);
            }
            // Blue crosshair within 100 pixels of the ship, the same squared distance of 10000
            // inside which RedGun and GreenGun refuse to fire.
            if (Vector2.DistanceSquared(myPlayer.shipPosition, firingTar) < 100 * 100)
                spriteBatch.Draw(firingTex2, new Rectangle((int)firingTar.X - 25, (int)firingTar.Y - 25, 50, 50), Color.White);
            else
                spriteBatch.Draw(firingTex1, new Rectangle((int)firingTar.X - 25, (int)firingTar.Y - 25, 50, 50), Color.White);
            if (myPlayer.shipCorruptionCount > 20)
            {
                spriteBatch.Draw(flashTex, new Rectangle(0, 0, 896, 640), Color.White);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}

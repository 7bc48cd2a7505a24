/*
 * Drives a real Game1 through whole frames, checking menus, scrolling, movement, shooting,
 * collisions, pickups, the train and game over. Run queues each test onto one shared background
 * thread and blocks the xUnit thread until it finishes, so Step, Get, Play and Place must only be
 * called inside the action passed to Run. Step sets the held keys through Keyboard's non-public
 * SetKeys and runs one frame. Get reads Game1's fields by name. Play clears the field and enters
 * play, after which Place puts the first object of a named array at a chosen point.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BHC_xna.Tests
{
    // Each test plays a real Game1, a frame a step, with a player's keys and things placed through Game1's fields.
    public class GameTests
    {
        /// <summary>
        /// Keyboard's non-public static SetKeys, which the tests call with a List&lt;Keys&gt; to
        /// choose the keys the keyboard reports as held.
        /// </summary>
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Reaches private as well as public instance fields, for both Game1's fields and the
        /// Platform field on Game.
        /// </summary>
        const BindingFlags fields = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        // MonoGame keeps to the thread that made its first game, so every test's game runs on this one thread.
        static readonly BlockingCollection<Action> gameThread = new BlockingCollection<Action>();

        /// <summary>
        /// Static, so the games outlive each test's instance of this class.
        /// </summary>
        static readonly List<Game1> played = new List<Game1>();
        /// <summary>
        /// Assigned on the game thread in Run; Step, Get and Place use whichever game the running
        /// test made.
        /// </summary>
        Game1 game;

        static GameTests()
        {
            // A background thread, so this endless consuming loop does not keep the test process
            // alive once the tests end.
            new Thread(() => { foreach (Action work in gameThread.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Creates a Game1 as Program does, runs its first frame on the start screen, then the test, on the game thread.
        /// The games are kept, neither disposed nor finalized: either would shut MonoGame's sound for the games after them.
        /// </summary>
        void Run(Action test)
        {
            // Carries the test's success or exception from the game thread back to the blocked
            // caller.
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            gameThread.Add(() =>
            {
                try
                {
                    // Clears the held keys first, so keys left by the previous test's last Step
                    // don't reach this game's first frame.
                    setKeys.Invoke(null, new object[] { new List<Keys>() });
                    game = new Game1();
                    played.Add(game);
                    game.RunOneFrame();
                    test();
                    done.SetResult(true);
                }
                catch (Exception failure)
                {
                    done.SetException(failure);
                }
            });
            // GetResult rethrows the test's own exception on the xUnit thread, not wrapped in an
            // AggregateException.
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs one Update and Draw of 1/60 s with these keys held.
        /// </summary>
        void Step(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
            // Discards the real time spent in the test between frames, so it isn't counted into
            // this frame.
            game.ResetElapsedTime();
            game.RunOneFrame();
        }

        T Get<T>(string name)
        {
            // A misspelt name makes GetField return null and this line throw; a wrong T fails the
            // cast.
            return (T)typeof(Game1).GetField(name, fields).GetValue(game);
        }

        Game1.state State
        {
            get { return Get<Game1.state>("gamestate"); }
        }

        // Starts play with nothing falling and the train off the field; the wagon stands at (300, 300).
        void Play()
        {
            // A flag of 1 makes each object count as set up. The interval is one its timer never
            // reaches, and the position is off screen, so none of them comes into play unless a
            // test places it.
            foreach (string name in new[] { "Cactii", "Boulder", "Gold", "Liquor", "Train" })
                foreach (Objects thing in Get<Objects[]>(name))
                {
                    thing.flag = 1;
                    thing.interval = float.MaxValue;
                    thing.position = new Vector2(-1000, -1000);
                }
            // A from the start screen begins play, as MenusLeadIntoPlay shows.
            Step(Keys.A);
            // Set after the step, so the wagon's start point doesn't depend on that frame's
            // movement.
            Get<Objects>("wagon").position = new Vector2(300, 300);
        }

        Objects Place(string name, float x, float y)
        {
            // Always the first element, so placing the same name twice moves the same object.
            Objects thing = Get<Objects[]>(name)[0];
            thing.alive = true;
            thing.position = new Vector2(x, y);
            thing.velocity = Vector2.Zero;
            return thing;
        }

        [Fact]
        public void StartsOnTheStartScreenWithTheIntro()
        {
            Run(() =>
            {
                Assert.Equal(Game1.state.start, State);
                Assert.True(game.song);
                Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(new Rectangle(0, 0, 800, 600), Get<Rectangle>("ViewportRect"));
            });
        }

        [Fact]
        public void MenusLeadIntoPlay()
        {
            Run(() =>
            {
                // B, then a frame with no keys, reaches the help screen.
                Step(Keys.B);
                Step();
                Assert.Equal(Game1.state.help, State);
                Step(Keys.Space);
                Assert.Equal(Game1.state.game, State);
                // nothing is on the field yet: no gold gathered, no hazard touched
                Assert.Equal(0, game.score);
                Assert.Equal(0f, game.playerTimer);

                // Forces the start screen back to check the other way in, A.
                typeof(Game1).GetField("gamestate", fields).SetValue(game, Game1.state.start);
                Step(Keys.A);
                Assert.Equal(Game1.state.game, State);
            });
        }

        [Fact]
        public void TheTrailWrapsAndStillCoversTheScreen()
        {
            Run(() =>
            {
                Play();
                ScrollingBackground background = Get<ScrollingBackground>("myBackground");
                FieldInfo offset = typeof(ScrollingBackground).GetField("offset", fields);
                float before = (float)offset.GetValue(background);
                // With the offset below 450 after one frame, (offset + 750) % 600 is offset + 150.
                background.Update(750); // more than the picture's 600 px
                Assert.Equal(before + 150, (float)offset.GetValue(background), 3);
                // Renders to an 800 by 600 target cleared to magenta; any magenta left would be a
                // strip neither copy covered.
                RenderTarget2D screen = new RenderTarget2D(game.GraphicsDevice, 800, 600);
                SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
                game.GraphicsDevice.SetRenderTarget(screen);
                game.GraphicsDevice.Clear(Color.Magenta);
                batch.Begin();
                background.Draw(batch);
                batch.End();
                game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[800 * 600];
                screen.GetData(pixels);
                Assert.DoesNotContain(Color.Magenta, pixels);
            });
        }

        [Fact]
        public void ArrowKeysMoveTheWagonWithinItsBounds()
        {
            Run(() =>
            {
                Play();
                Objects wagon = Get<Objects>("wagon");
                Step(Keys.Right, Keys.Down);
                // Each held arrow moves the wagon 2.5 px a frame on its axis, so one frame of
                // Right and Down gives (302.5, 302.5).
                Assert.Equal(new Vector2(302.5f, 302.5f), wagon.position);
                Step(Keys.Left, Keys.Up);
                Assert.Equal(new Vector2(300, 300), wagon.position);

                // At x 610, y 550 the wagon can't go further right or down; at x 175, y 50 it
                // can't go further left or up.
                wagon.position = new Vector2(610, 550);
                Step(Keys.Right, Keys.Down);
                Assert.Equal(new Vector2(610, 550), wagon.position);
                wagon.position = new Vector2(175, 50);
                Step(Keys.Left, Keys.Up);
                Assert.Equal(new Vector2(175, 50), wagon.position);
            });
        }

        [Fact]
        public void SpaceAimsAndBFiresOneBulletAPressUntilReloaded()
        {
            Run(() =>
            {
                Play();
                Objects gatling = Get<Objects>("gatling");
                Objects[] bombs = Get<Objects[]>("Bombs");
                Step(Keys.Space);
                // One frame of Space turns the gatling 0.1 radians.
                Assert.Equal(0.1f, gatling.rotation, 5);

                Step(Keys.B);
                // A held B fires only once, so the ammo goes from 6 to 5.
                Step(Keys.B); // still held: no second bullet
                Assert.Equal(5, game.ammo);
                Objects bullet = Assert.Single(bombs, b => b.alive);
                Vector2 heading = new Vector2((float)Math.Cos(gatling.rotation), (float)Math.Sin(gatling.rotation)) * 5f;
                Assert.Equal(heading, bullet.velocity);
                // Bullets start at the wagon plus (5, 30), less the bullet's center. Two frames of
                // velocity have passed since then: the firing frame and the held one.
                Vector2 muzzle = Get<Objects>("wagon").position + new Vector2(5f, 30f) - bullet.center;
                Assert.True(Vector2.Distance(muzzle + heading * 2, bullet.position) < .01f);

                game.ammo = 0;
                Step();
                // With no ammo, a fresh press of B adds no bullet.
                Step(Keys.B);
                Assert.Single(bombs, b => b.alive);
                // From emptying, 115 frames in all pass with ammo still 0, and by 125 it is back
                // to 6.
                for (int frame = 2; frame < 115; frame++)
                    Step();
                Assert.Equal(0, game.ammo);
                for (int frame = 0; frame < 10; frame++)
                    Step();
                Assert.Equal(6, game.ammo);
            });
        }

        [Fact]
        public void CactiiAndBouldersHurtTheWagonAndStopBullets()
        {
            Run(() =>
            {
                Play();
                Objects cactus = Place("Cactii", 300, 300);
                // 44 frames on a cactus leave health at 100; by frame 47 it has cost 20 health and
                // one point of score.
                for (int frame = 0; frame < 44; frame++)
                    Step();
                Assert.Equal(100, game.health);
                Step();
                Step();
                Step();
                Assert.Equal(80, game.health);
                Assert.Equal(-1, game.score);

                cactus.position = new Vector2(300, 100);
                Place("Boulder", 300, 300);
                // Zeroing playerTimer lets the boulder hit without waiting on the cactus's earlier
                // hit; within 47 frames health falls from 80 to 40.
                game.playerTimer = 0;
                for (int frame = 0; frame < 47; frame++)
                    Step();
                Assert.Equal(40, game.health);

                // Ten pixels into the cactus now at (300, 100), and then into the boulder, each
                // stop Bombs[0].
                Objects bullet = Place("Bombs", 310, 110);
                Step();
                Assert.False(bullet.alive);
                Place("Bombs", 310, 310);
                Step();
                Assert.False(bullet.alive);
            });
        }

        [Fact]
        public void GoldAndLiquorArePickedUp()
        {
            Run(() =>
            {
                Play();
                Objects gold = Place("Gold", 300, 300);
                Step();
                Assert.Equal(1, game.score);
                Assert.False(gold.alive);

                Objects liquor = Place("Liquor", 300, 300);
                Step();
                // Liquor at full health leaves it at 100; at 60 it adds 20.
                Assert.Equal(100, game.health);
                Assert.False(liquor.alive);
                game.health = 60;
                Place("Liquor", 300, 300);
                Step();
                Assert.Equal(80, game.health);
            });
        }

        [Fact]
        public void TheTrainAndTheWagonTradeShots()
        {
            Run(() =>
            {
                Play();
                Objects train = Place("Train", 692, 100);
                Objects bullet = Place("Bombs", 700, 200);
                // A bullet at (700, 200) hits the train at (692, 100), costing it 10 health.
                Step();
                Assert.Equal(90, game.trainHealth);
                Assert.False(bullet.alive);

                game.trainHealth = 0;
                // With the train at 0 health, a bullet in flight anywhere ends it and moves it to
                // (692, 600).
                Place("Bombs", 300, 100); // any shot in flight
                Step();
                Assert.False(train.alive);
                Assert.Equal(new Vector2(692, 600), train.position);

                // it comes back whole: a later shot in flight leaves it climbing
                train.interval = 0;
                Place("Bombs", 300, 100);
                Step();
                Step();
                Assert.True(train.alive);
                Assert.Equal(new Vector2(692, 599.5f), train.position);

                // A train shot on the wagon costs 20 health and is used up.
                Objects shot = Place("trainBombs", 310, 310);
                Step();
                Assert.Equal(80, game.health);
                Assert.False(shot.alive);

                // the train's own shots fly at the wagon
                Place("Train", 692, 100);
                // Ninety frames with the train in play are enough for its shots to reach the
                // wagon.
                for (int frame = 0; frame < 90; frame++)
                    Step();
                Assert.True(game.health < 80);
            });
        }

        [Fact]
        public void NoHealthEndsPlayAndSpaceExits()
        {
            Run(() =>
            {
                Play();
                game.health = 20;
                Place("trainBombs", 310, 310);
                // A 20-point train shot at 20 health ends play within three frames.
                Step();
                Step();
                Step();
                Assert.Equal(Game1.state.end, State);

                Step(Keys.Space);
                object platform = typeof(Game).GetField("Platform", fields).GetValue(game);
                // Space on the end screen asks the game to exit; the platform's private _isExiting
                // then reads 1.
                Assert.Equal(1, platform.GetType().GetField("_isExiting", fields).GetValue(platform));
            });
        }
    }
}

/*
 * Runs a shooter on XNA's Game loop with a scrolling background. LoadContent builds fixed pools of
 * sprite objects. Update steps a four-screen state machine (start, help, game, end) and, while
 * playing, moves the wagon, respawns falling obstacles and pickups, arms and moves bullets and
 * applies collisions; Draw renders whichever screen is current. Pooled objects are reused by
 * toggling their alive flag rather than being created or destroyed, so the array sizes set at load
 * time cap how many of each exist at once. Health, score and ammunition are fields shared by
 * Update, the bullet methods and the HUD drawn in Draw.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace BHC_xna
{
    /// <summary>
    /// XNA calls LoadContent once and then Update and Draw every frame; all game state lives in the
    /// fields below and is shared across those calls.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {

        #region Max Values
        const int maxCactus = 2; // Number of cactii to place.
        const int maxGold = 1; // Number of gold bags to place.
        /// <summary>
        /// One revolver sprite per ammo count from 0 to 6, so Draw can index Revolver by ammo
        /// directly; this count must stay one more than the full magazine of 6.
        /// </summary>
        const int maxRevolver = 7;
        const int maxShotgun = 3;
        const int maxLiquor = 1; // Number of liquor bottles to place.
        const int maxBoulder = 2; // Number of boulders to place.
        const int maxTrain = 1; // Number of trains to place.
        /// <summary>
        /// Fractions of viewport width that bound spawn X. Lerp runs from the 0.7 value to the 0.2
        /// value, so with an 800-pixel viewport t = 0 gives 560 and t = 1 gives 160.
        /// </summary>
        const float maxEnemyHeight = .2f;
        const float minEnemyHeight = .7f;
        const float maxEnemyVelocity = 5f;
        const float minEnemyVelocity = 1f;
        const float horseySpeed = 6f;
        #endregion

        GraphicsDeviceManager graphics;
        ScrollingBackground myBackground;
        Point ammoFrameSize = new Point(103, 25);
        Point ammoCurrentFrame = new Point(0, 0);
        Point ammoSheetSize = new Point(1, 1);

        Vector2 gatling_pos = new Vector2(5f, 30f); // Position of the gatling relative to the spinning wagon.
        Vector2 trainL = new Vector2(5f, -500f);  // Location of the train to spawn into track on left.
        Vector2 trainR = new Vector2(750f, -500f);  // Location of the train to spawn into track on right.

        /// <summary>
        /// Screen bounds built in LoadContent. Respawns use it for the spawn row and width, and
        /// off-screen tests check only an object's top-left point against it.
        /// </summary>
        Rectangle ViewportRect;

        SpriteBatch spriteBatch;
        Objects wagon;
        Objects gatling;
        Objects train;

        /// <summary>
        /// Player bullet pool of six. FireBullet arms at most one free entry per call, so no more
        /// than six player bullets fly at once.
        /// </summary>
        Objects[] Bombs;
        /// <summary>
        /// Second bullet pool. It is moved, collided and drawn like Bombs but never tested against
        /// the train or the wagon.
        /// </summary>
        Objects[] Bombs2;

        SpriteFont font;

        /// <summary>
        /// Obstacle and pickup pools. Each entry cycles between alive and waiting on its own timer
        /// in Update.
        /// </summary>
        Objects[] Cactii;
        Objects[] Gold;
        Objects[] Revolver;
        Objects[] Shotgun;
        Objects[] Liquor;
        Objects[] Boulder;
        Objects[] Train;
        /// <summary>
        /// One sprite drawn several times as the HUD health icons.
        /// </summary>
        Objects HP;

        public SoundEffect pistolFire;
        public SoundEffect draw;
        public SoundEffect reload;
        public SoundEffect whiskey;
        public SoundEffect intro;

        /// <summary>
        /// Set after the reload sound plays for the current empty magazine, so the sound plays once
        /// per reload rather than every frame.
        /// </summary>
        public bool bulletReload = false;
        /// <summary>
        /// Set once the intro sound starts, so the start screen does not replay it every frame.
        /// </summary>
        public bool song = false;

        Texture2D start;
        Texture2D end;
        Texture2D help;

        public int sentinal = 1;
        /// <summary>
        /// Train hit points. Each player bullet hit removes 10, so ten hits bring it to 0 and
        /// trigger the reset in UpdateBombs.
        /// </summary>
        public int trainHealth = 100;
        /// <summary>
        /// Magazine of 6. This value is also the index into Revolver for the HUD image.
        /// </summary>
        public int ammo = 6;
        public int shottyammo = 2;
        public int score = 0;
        public int health = 100;

        /// <summary>
        /// Accumulates only on frames where the wagon overlaps a cactus or boulder. Damage lands
        /// once it passes playerInterval. Both obstacle kinds feed this one timer.
        /// </summary>
        public float playerTimer = 0;
        public float playerInterval = 750;
        /// <summary>
        /// Reload delay: while ammo is 0, accumulated time past 2000 ms refills the magazine.
        /// </summary>
        public float ammoTimer = 0;
        public float ammoInterval = 2000;
        public float trainTimer = 0f;
        /// <summary>
        /// 2 * 60 * 1000 is 120000 milliseconds.
        /// </summary>
        public float trainInterval = 2 * 60 * 1000;

        /// <summary>
        /// Previous input states, captured at construction. Update compares against them so firing
        /// happens only on the frame a button or key goes from up to down.
        /// </summary>
        GamePadState previousGamePadState = GamePad.GetState(PlayerIndex.One);
        KeyboardState previousKeyboardState = Keyboard.GetState();

        Random random = new Random();

        /// <summary>
        /// Screens the game moves through. Update switches between them and Draw picks what to
        /// render from the current value.
        /// </summary>
        public enum state { start, help, game, end };
        /// <summary>
        /// Zero until the first game-state frame, which rebuilds the background once and then
        /// increments it.
        /// </summary>
        int count = 0;
        state gamestate = state.start;

        /// <summary>
        /// Enemy bullet pool. trainFire launches these from the train toward the wagon.
        /// </summary>
        Objects[] trainBombs;
        /// <summary>
        /// Enemy magazine. trainFire draws it down and Update refills it to 6 as soon as it reaches
        /// 0.
        /// </summary>
        public int trainAmmo = 6;


        Texture2D horsey;
        Point horseyFrameSize = new Point(100, 100);
        Point horseyCurrentFrame = new Point(0, 0);
        Point horseySheetSize = new Point(4, 1);
        int horseTimeSinceLastFrame = 0;
        int horseMillisecondsPerFrame = 100000000;
        Vector2 horseyPosition = Vector2.Zero;

        /// <summary>
        /// Requests an 800x600 back buffer, which matches the full-screen rectangles Draw uses for
        /// the start, help and end images. Content loads from the Content folder.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            // Full-screen images for the start, help and end screens.
            start = Content.Load<Texture2D>(@"Sprites\start");
            help = Content.Load<Texture2D>(@"Sprites\help");
            end = Content.Load<Texture2D>(@"Sprites\end");
            horsey = Content.Load<Texture2D>(@"Sprites\horse");

            // The background is created here and rebuilt once more on the first game frame.
            myBackground = new ScrollingBackground();
            Texture2D background = Content.Load<Texture2D>(@"Sprites\background");
            myBackground.Load(GraphicsDevice, background);


            // Wagon and gatling are separate objects. The gatling is drawn and fires from
            // wagon.position plus gatling_pos, using its own rotation.
            wagon = new Objects(Content.Load<Texture2D>(@"Sprites\wagon2"));

            gatling = new Objects(Content.Load<Texture2D>(@"Sprites\gatlings_carriage"));

            HP = new Objects(Content.Load<Texture2D>(@"Sprites\liquor HP"));

            train = new Objects(Content.Load<Texture2D>(@"Sprites\full_train"));

            // Every pool entry gets its own Objects wrapper. ContentManager caches assets by name,
            // so repeated loads of the same name share one texture.
            Bombs = new Objects[6];
            for (int i = 0; i < Bombs.Length; i++)
                Bombs[i] = new Objects(Content.Load<Texture2D>(@"Sprites\bullet"));

            trainBombs = new Objects[6];
            for (int i = 0; i < trainBombs.Length; i++)
                trainBombs[i] = new Objects(Content.Load<Texture2D>(@"Sprites\bullet"));

            Bombs2 = new Objects[6];
            for (int i = 0; i < Bombs2.Length; i++)
                Bombs2[i] = new Objects(Content.Load<Texture2D>(@"Sprites\bullet"));

            Cactii = new Objects[maxCactus];
            for (int i = 0; i < Cactii.Length; i++)
                Cactii[i] = new Objects(Content.Load<Texture2D>(@"Sprites\Cactus2"));

            Gold = new Objects[maxGold];
            for (int i = 0; i < Gold.Length; i++)
                Gold[i] = new Objects(Content.Load<Texture2D>(@"Sprites\gold2"));

            Liquor = new Objects[maxLiquor];
            for (int i = 0; i < Liquor.Length; i++)
                Liquor[i] = new Objects(Content.Load<Texture2D>(@"Sprites\liquor2"));

            Boulder = new Objects[maxBoulder];
            for (int i = 0; i < Boulder.Length; i++)
                Boulder[i] = new Objects(Content.Load<Texture2D>(@"Sprites\Boulder2"));

            Revolver = new Objects[maxRevolver];
            // Asset names are built from the index, from revolver0 copy to revolver6 copy, one per
            // possible ammo count.
            for (int i = 0; i < Revolver.Length; i++)
                Revolver[i] = new Objects(Content.Load<Texture2D>(@"Sprites\revolver" + i + " copy"));

            Shotgun = new Objects[maxShotgun];
            for (int i = 0; i < Shotgun.Length; i++)
                Shotgun[i] = new Objects(Content.Load<Texture2D>(@"Sprites\shotty" + i));

            // The train pool holds one entry. trainFire and UpdateBombs address it directly as
            // Train[0].
            Train = new Objects[maxTrain];
            for (int i = 0; i < Train.Length; i++)
                Train[i] = new Objects(Content.Load<Texture2D>(@"Sprites\full_train"));

            font = Content.Load<SpriteFont>(@"Font\Ammo");

            // Taken from the device viewport, so it reflects the back buffer size requested in the
            // constructor.
            ViewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);

            pistolFire = Content.Load<SoundEffect>("pistol_fire");
            draw = Content.Load<SoundEffect>("draw2");
            whiskey = Content.Load<SoundEffect>("wiskey2");
            reload = Content.Load<SoundEffect>("pistol_reload");
            intro = Content.Load<SoundEffect>("link wray - rumble");
            
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input is sampled once here for the game block. The screen-switch checks below read
            // the gamepad again directly.
            KeyboardState keyboard = Keyboard.GetState();
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);


            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();

            // Checked before the screen logic, so damage taken during one frame switches to the
            // end screen at the start of the next Update.
            if (health <= 0)
            {
                gamestate = state.end;
            }

            // The screen blocks are separate ifs, not else-ifs, so a change made in one block is
            // seen by later blocks in the same frame. For example, pressing A on the start screen
            // also runs the first game frame at once.
            if (gamestate == state.start)
            {
                if (song == false)
                {
                    song = true;
                    intro.Play();
                }
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || keyboard.IsKeyDown(Keys.A))
                {
                    gamestate = state.game;
                }
                // B is tested after A, so when both are held the help screen wins.
                if (GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed || keyboard.IsKeyDown(Keys.B))
                {
                    gamestate = state.help;
                }

            }

            if (gamestate == state.help)
            {
                // Either input leaves help for the game. A B press that just moved from start to
                // help is tested here in the same frame too.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || keyboard.IsKeyDown(Keys.Space))
                {
                    gamestate = state.game;
                }
            }

            if (gamestate == state.end)
            {
                
                // From the end screen the only action is to exit.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || keyboard.IsKeyDown(Keys.Space))
                Exit();
            }


            if (gamestate == state.game)
            {

               

                // Rebuilds the background once on the first game frame. count stays above zero
                // afterwards, so this does not repeat.
                if (count == 0)
                {
                    myBackground = new ScrollingBackground();
                    Texture2D background = Content.Load<Texture2D>(@"Sprites\background");
                    myBackground.Load(GraphicsDevice, background);
                    count++;
                }
                // The scroll amount is 100 times the elapsed seconds, so 1/60 s gives about 1.67
                // per update. Scrolling therefore follows time rather than frame count.
                float scroll = (float)gameTime.ElapsedGameTime.TotalSeconds;
                //Here we adjust the speed our background scrolls.
                scroll *= 100;
                myBackground.Update(scroll);

                // Right stick X lies in -1..1, so the gatling turns by up to 0.2 radians per
                // frame.
                gatling.rotation += gamePad.ThumbSticks.Right.X * .2f;

                // Fires only on the frame A goes from released to pressed. The same press also
                // arms one train bullet.
                if (gamePad.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    FireBullet();
                    trainFire();
                }
                
                // Bounds are checked before the 2.5 step, so the wagon can end up to 2.5 past a
                // limit; for example, X 609 becomes 611.5 and then stops. The arrow keys below use
                // the same limits, so stick and keys can both move the wagon in one frame.
                if (gamePad.ThumbSticks.Left.X > 0)
                    if (wagon.position.X < 610)
                        wagon.position.X += 2.5f;

                if (gamePad.ThumbSticks.Left.X < 0)
                    if (wagon.position.X > 175)
                        wagon.position.X -= 2.5f;

                // Screen Y grows downward, so stick up subtracts from Y.
                if (gamePad.ThumbSticks.Left.Y > 0)
                    if (wagon.position.Y > 50)
                        wagon.position.Y -= 2.5f;

                if (gamePad.ThumbSticks.Left.Y < 0)
                    if (wagon.position.Y < 550)
                        wagon.position.Y += 2.5f;

                // Spins the wagon 0.1 radians per frame while held. In this class wagon.rotation
                // only affects drawing, not the hitbox.
                if (gamePad.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    wagon.rotation += .1f;
                }
                

                // Turns the gatling 0.1 radians per frame for as long as Space is held, since no
                // previous-state check applies here.
                if (keyboard.IsKeyDown(Keys.Space))
                {
                    gatling.rotation += .1f;
                }

              

                // Keyboard firing is edge-triggered like the A button but arms only a player
                // bullet.
                if (keyboard.IsKeyDown(Keys.B) && previousKeyboardState.IsKeyUp(Keys.B))
                {
                    FireBullet();
                }

                if (keyboard.IsKeyDown(Keys.Left))
                    if (wagon.position.X > 175)
                        wagon.position.X -= 2.5f;

                if (keyboard.IsKeyDown(Keys.Right))
                    if (wagon.position.X < 610)
                        wagon.position.X += 2.5f;

                if (keyboard.IsKeyDown(Keys.Up))
                    if (wagon.position.Y > 50)
                        wagon.position.Y -= 2.5f;

                if (keyboard.IsKeyDown(Keys.Down))
                    if (wagon.position.Y < 550)
                        wagon.position.Y += 2.5f;



                // Cactus cycle: the first pass picks a wait. A live cactus falls 2.5 per frame
                // until its top-left leaves the viewport. A dead one waits out the interval, then
                // respawns at the top at a random X.
                foreach (Objects cactus in Cactii)
                {
                    Random random = new Random();
                    if (cactus.flag == 0)
                    {
                        // Next(8) gives 0 to 7, compared with milliseconds. At about 16.7 ms per
                        // frame, a dead cactus respawns on its first waiting frame.
                        cactus.interval = random.Next(8);
                        cactus.flag = 1;
                    }

                    if (cactus.alive == true)
                    {
                        cactus.position += cactus.velocity;
                        // Rectangle.Contains excludes the bottom edge, so a cactus dies once its
                        // truncated Y reaches the viewport height, for example 600.
                        if (!ViewportRect.Contains(new Point((int)cactus.position.X, (int)cactus.position.Y)))
                        {
                            cactus.alive = false;
                        }
                    }

                    if (cactus.alive == false)
                    {
                        cactus.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        if (cactus.timer > cactus.interval)
                        {
                            cactus.alive = true;
                            // The spawn row is the viewport top and X is a random point between
                            // the two width fractions. A spawn at Y 0 counts as inside, so it is
                            // not killed on the next move.
                            cactus.position = new Vector2(MathHelper.Lerp(ViewportRect.Width * minEnemyHeight, ViewportRect.Width
                                * maxEnemyHeight, (float)random.NextDouble()), ViewportRect.Top);
                            cactus.velocity = new Vector2(0f, 2.5f);
                            cactus.timer = 0;
                        }
                        else
                        {

                        }
                    }
                }

                // Train cycle: it enters at (692, 600) and climbs 0.5 per frame. It needs about
                // 3000 updates, roughly 50 seconds at 60 per second, to pass Y -900 and die.
                // Unlike the other pools, its exit is tested on Y only.
                foreach (Objects train in Train)
                {
                    Random random = new Random();
                    if (train.flag == 0)
                    {
                        train.interval = random.Next(8);
                        train.flag = 1;
                    }

                    if (train.alive == true)
                    {
                        train.position += train.velocity;
                        if ((int)train.position.Y < -900)
                        {
                            train.alive = false;
                        }
                    }

                    if (train.alive == false)
                    {
                        train.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        // The random wait is 0 to 7 ms, so a dead train reappears at the bottom
                        // almost at once.
                        if (train.timer > train.interval)
                        {
                            train.alive = true;
                            // This respawn point matches the reset UpdateBombs applies when train
                            // health runs out.
                            train.position = new Vector2(692f, 600f);
                            train.velocity = new Vector2(0f, -.5f);
                            train.timer = 0f;
                        }
                        else
                        {

                        }
                    }
                }

                // Boulder, gold and liquor share one pattern. The first pass only sets the wait,
                // so these objects do not move on that frame. Later passes either move the live
                // object or count down the dead one's wait.
                foreach (Objects bolder in Boulder)
                {
                    Random random = new Random();
                    // Both random values are drawn on every pass. The integer is used only on the
                    // first pass and the double only at respawn.
                    float randomFloat = random.Next(8);
                    double randomDouble = random.NextDouble();

                    if (bolder.flag == 0)
                    {
                        bolder.interval = randomFloat;
                        bolder.flag = 1;
                    }

                    else
                    {

                        if (bolder.alive == true)
                        {
                            bolder.position += bolder.velocity;
                            if (!ViewportRect.Contains(new Point((int)bolder.position.X, (int)bolder.position.Y)))
                            {
                                bolder.alive = false;
                            }
                        }

                        else
                        {
                            bolder.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                            if (bolder.timer > bolder.interval)
                            {
                                bolder.alive = true;
                                bolder.position = new Vector2(MathHelper.Lerp(ViewportRect.Width * minEnemyHeight, ViewportRect.Width
                                    * maxEnemyHeight, (float)randomDouble), ViewportRect.Top);
                                // Boulders fall at 3 per frame, faster than cacti at 2.5.
                                bolder.velocity = new Vector2(0f, 3f);
                                bolder.timer = 0;
                            }
                            else
                            {

                            }
                        }
                    }
                }

                foreach (Objects gold in Gold)
                {
                    Random random = new Random();
                    float randomFloat = random.Next(8);
                    double randomDouble = random.NextDouble();

                    if (gold.flag == 0)
                    {
                        gold.interval = randomFloat;
                        gold.flag = 1;
                    }

                    else
                    {

                        if (gold.alive == true)
                        {
                            gold.position += gold.velocity;
                            if (!ViewportRect.Contains(new Point((int)gold.position.X, (int)gold.position.Y)))
                            {
                                gold.alive = false;
                            }
                        }

                        else
                        {
                            gold.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                            if (gold.timer > gold.interval)
                            {
                                gold.alive = true;
                                gold.position = new Vector2(MathHelper.Lerp(ViewportRect.Width * minEnemyHeight, ViewportRect.Width
                                    * maxEnemyHeight, (float)randomDouble), ViewportRect.Top);
                                // Gold and liquor both fall at 4 per frame.
                                gold.velocity = new Vector2(0f, 4f);
                                gold.timer = 0;
                            }
                            else
                            {

                            }
                        }
                    }
                }
                foreach (Objects liqu in Liquor)
                {
                    Random random = new Random();
                    float randomFloat = random.Next(8);
                    double randomDouble = random.NextDouble();
                    if (liqu.flag == 0)
                    {
                        liqu.interval = randomFloat;
                        liqu.flag = 1;
                    }

                    else
                    {

                        if (liqu.alive == true)
                        {
                            liqu.position += liqu.velocity;
                            if (!ViewportRect.Contains(new Point((int)liqu.position.X, (int)liqu.position.Y)))
                            {
                                liqu.alive = false;
                            }
                        }

                        else
                        {
                            liqu.timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                            if (liqu.timer > liqu.interval)
                            {
                                liqu.alive = true;
                                liqu.position = new Vector2(MathHelper.Lerp(ViewportRect.Width * minEnemyHeight, ViewportRect.Width
                                    * maxEnemyHeight, (float)randomDouble), ViewportRect.Top);
                                liqu.velocity = new Vector2(0f, 4f);
                                liqu.timer = 0;
                            }
                            else
                            {

                            }
                        }
                    }
                }

                // Previous input is saved only while playing, and only after every edge test
                // above, so the next frame compares against this one.
                previousGamePadState = gamePad;
                previousKeyboardState = keyboard;

                // Called every frame, so the train fires on its own whenever a trainBombs entry is
                // free and trainAmmo is above zero. UpdateBombs then moves every live bullet,
                // including any armed in this frame.
                trainFire();
                UpdateBombs();

                // The player hitbox takes the wagon's position as its top-left corner and the
                // sprite's full size, so wagon rotation does not change it.
                Rectangle playerRectangle = new Rectangle((int)wagon.position.X, (int)wagon.position.Y, wagon.sprite.Width, wagon.sprite.Height);

                // Collecting gold scores one point and removes the bag. The break stops after the
                // first bag touched in this frame.
                foreach (Objects gold in Gold)
                {
                    Rectangle enemyRectangle = new Rectangle((int)gold.position.X, (int)gold.position.Y, gold.sprite.Width, gold.sprite.Height);
                    
                    if (gold.alive && playerRectangle.Intersects(enemyRectangle))
                    {
                        score++;
                        gold.alive = false;
                        break;
                    }

                }

                // Health only moves in steps of 20 from 100, so adding 20 whenever it is not 100
                // never passes 100. At full health the bottle is still removed, but no sound
                // plays.
                foreach (Objects liqu in Liquor)
                {
                    Rectangle enemyRectangle = new Rectangle((int)liqu.position.X, (int)liqu.position.Y, liqu.sprite.Width, liqu.sprite.Height);

                    if (playerRectangle.Intersects(enemyRectangle))
                    {
                        if (health != 100)
                        {
                            whiskey.Play();
                            health += 20;
                        }
                        liqu.alive = false;
                        break;
                    }

                }

                // Contact damage needs sustained overlap. At 60 updates per second, passing 750 ms
                // takes about 45 overlapping frames, then costs 20 health and 1 score and restarts
                // the timer.
                foreach (Objects cactus in Cactii)
                {
                    Rectangle enemyRectangle = new Rectangle((int)cactus.position.X, (int)cactus.position.Y, cactus.sprite.Width, cactus.sprite.Height);

                    if (playerRectangle.Intersects(enemyRectangle))
                    {
                        playerTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        if (playerTimer > playerInterval)
                        {
                            playerTimer = 0;
                            health -= 20;
                            score--;
                            break;
                        }
                    }

                }

                foreach (Objects bolder in Boulder)
                {
                    Rectangle enemyRectangle = new Rectangle((int)bolder.position.X, (int)bolder.position.Y, bolder.sprite.Width, bolder.sprite.Height);

                    // Boulders cost 40 health and 1 score per trigger, twice the cactus damage.
                    // They share the cactus timer.
                    if (bolder.alive && playerRectangle.Intersects(enemyRectangle))
                    {
                        playerTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        if (playerTimer > playerInterval)
                        {
                            playerTimer = 0;
                            health -= 40;
                            score--;
                            break;
                        }
                    }

                }

                // With the magazine empty, the reload sound plays once. After more than 2000 ms,
                // ammo returns to 6. FireBullet does nothing at 0, so the player cannot fire in
                // the meantime.
                if (ammo == 0)
                {
                    ammoTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (bulletReload == false)
                    {
                        reload.Play();
                        bulletReload = true;
                    }

                    if (ammoTimer > ammoInterval)
                    {
                        bulletReload = false;
                        ammoTimer = 0;
                        ammo = 6;
                    }
                }

                // The train's magazine refills at once, so its rate of fire is limited only by
                // free entries in trainBombs.
                if (trainAmmo == 0)
                {
                    trainAmmo = 6;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Arms the first dead Bombs entry if ammo remains, at most one per call. The bullet starts
        /// at the gatling mount, offset by its own center, and moves 5 pixels per frame along the
        /// gatling's rotation: rotation 0 gives (5, 0), and pi/2 gives (0, 5), straight down on
        /// screen. If every entry is alive or ammo is 0, nothing happens and no sound plays.
        /// </summary>
        public void FireBullet()
        {
            foreach (Objects cab in Bombs)
            {
                if (!cab.alive && ammo > 0)
                {
                    pistolFire.Play();
                    ammo--;
                    cab.alive = true;
                    cab.position = wagon.position + gatling_pos - cab.center;
                    cab.velocity = new Vector2((float)Math.Cos(gatling.rotation), (float)Math.Sin(gatling.rotation)) * 5f;
                    break;
                }
            }
        }

        /// <summary>
        /// Arms the first dead trainBombs entry at Train[0]'s current position. It is aimed at the
        /// wagon's position at the moment of firing with speed 5 per frame, so it does not track
        /// later wagon movement. trainAmmo drops by one per bullet.
        /// </summary>
        public void trainFire()
        {
            foreach (Objects cab in trainBombs)
            {
                if (!cab.alive && trainAmmo > 0)
                {
                    trainAmmo--;
                    cab.alive = true;
                    cab.position = Train[0].position;
                    cab.velocity = Vector2.Normalize(wagon.position - cab.position) * 5f;
                    break;
                }
            }
        }

        /// <summary>
        /// Advances each live bullet in the three pools by its velocity and drops any whose
        /// top-left leaves the viewport. Otherwise it resolves hits: cacti and boulders absorb any
        /// bullet, player bullets damage the train, and train bullets damage the wagon. Each pool
        /// is processed in full before the next.
        /// </summary>
        public void UpdateBombs()
        {
            foreach (Objects cab in Bombs)
            {
                if (cab.alive)
                {
                    cab.position += cab.velocity;
                    if (!ViewportRect.Contains(new Point((int)cab.position.X, (int)cab.position.Y)))
                    {
                        cab.alive = false;
                    }

                    else
                    {
                        // Obstacle rectangles are built from position and sprite size whether or
                        // not the obstacle is alive, so a waiting obstacle still blocks bullets
                        // where it last was.
                        Rectangle playerBomb = new Rectangle((int)cab.position.X, (int)cab.position.Y, cab.sprite.Width, cab.sprite.Height);
                        foreach (Objects cactus in Cactii)
                        {
                            Rectangle cacRect = new Rectangle((int)cactus.position.X, (int)cactus.position.Y,
                                    cactus.sprite.Width, cactus.sprite.Height);
                            if (playerBomb.Intersects(cacRect))
                            {
                                cab.alive = false;
                                break;
                            }
                        }

                        foreach (Objects bolder in Boulder)
                        {
                            Rectangle bolRect = new Rectangle((int)bolder.position.X, (int)bolder.position.Y,
                                    bolder.sprite.Width, bolder.sprite.Height);
                            if (playerBomb.Intersects(bolRect))
                            {
                                cab.alive = false;
                                break;
                            }
                        }

                        foreach (Objects train in Train)
                        {
                            Rectangle traRect = new Rectangle((int)train.position.X, (int)train.position.Y,
                                    train.sprite.Width, train.sprite.Height);
                            if (playerBomb.Intersects(traRect))
                            {
                                // A hit removes 10 train health and the bullet.
                                trainHealth -= 10;
                                cab.alive = false;
                                break;
                            }
                            // Reached only on iterations where this bullet missed the train. A
                            // train brought to 0 is therefore reset during a later bullet check:
                            // it goes dead at its spawn point with its timer cleared and 100
                            // health.
                            if (trainHealth <= 0)
                            {
                                Train[0].alive = false;
                                Train[0].position = new Vector2(692f, 600f);
                                Train[0].timer = 0f;
                                trainHealth = 100;
                            }
                        }
                    }
                }
            }

            foreach (Objects CAB in trainBombs)
            {
                if (CAB.alive)
                {
                    CAB.position += CAB.velocity;
                    if (!ViewportRect.Contains(new Point((int)CAB.position.X, (int)CAB.position.Y)))
                    {
                        CAB.alive = false;
                    }

                    else
                    {
                        // Enemy bullets stop on cacti and boulders just as player bullets do.
                        Rectangle playerBomb = new Rectangle((int)CAB.position.X, (int)CAB.position.Y, CAB.sprite.Width, CAB.sprite.Height);
                        foreach (Objects cactus in Cactii)
                        {
                            Rectangle cacRect = new Rectangle((int)cactus.position.X, (int)cactus.position.Y,
                                    cactus.sprite.Width, cactus.sprite.Height);
                            if (playerBomb.Intersects(cacRect))
                            {
                                CAB.alive = false;
                                break;
                            }
                        }
                        foreach (Objects bolder in Boulder)
                        {
                            Rectangle bolRect = new Rectangle((int)bolder.position.X, (int)bolder.position.Y,
                                    bolder.sprite.Width, bolder.sprite.Height);
                            if (playerBomb.Intersects(bolRect))
                            {
                                CAB.alive = false;
                                break;
                            }
                        }
                        // A train bullet touching the wagon's rectangle costs 20 health and is
                        // removed.
                        Rectangle wag = new Rectangle((int)wagon.position.X, (int)wagon.position.Y,
                                    wagon.sprite.Width, wagon.sprite.Height);
                        foreach (Objects CAB2 in trainBombs)
                        {
                            if (playerBomb.Intersects(wag))
                            {
                                CAB.alive = false;
                                health -= 20;
                                break;
                            }
                        }
                    }
                }
            }

            // Same movement and obstacle tests as Bombs, without the train hit.
            foreach (Objects cab in Bombs2)
            {
                if (cab.alive)
                {
                    cab.position += cab.velocity;
                    if (!ViewportRect.Contains(new Point((int)cab.position.X, (int)cab.position.Y)))
                    {
                        cab.alive = false;
                    }

                    else
                    {
                        Rectangle playerBomb = new Rectangle((int)cab.position.X, (int)cab.position.Y, cab.sprite.Width, cab.sprite.Height);
                        foreach (Objects cactus in Cactii)
                        {
                            Rectangle cacRect = new Rectangle((int)cactus.position.X, (int)cactus.position.Y,
                                    cactus.sprite.Width, cactus.sprite.Height);
                            if (playerBomb.Intersects(cacRect))
                            {
                                cab.alive = false;
                                break;
                            }
                        }
                        foreach (Objects bolder in Boulder)
                        {
                            Rectangle bolRect = new Rectangle((int)bolder.position.X, (int)bolder.position.Y,
                                    bolder.sprite.Width, bolder.sprite.Height);
                            if (playerBomb.Intersects(bolRect))
                            {
                                cab.alive = false;
                                break;
                            }
                        }
                    }
                }
            }
            
        }

        

        

        /// <summary>
        /// Moves each live cactus down and kills it once it is off screen. Each dead one respawns
        /// at once at the top, at a random X with speed 2.5 and no wait. It uses the shared random
        /// field.
        /// </summary>
        public void UpdateCactii()
        {
            foreach (Objects CAB in Cactii)
            {
                if (CAB.alive)
                {
                    CAB.position += CAB.velocity;
                    if (!ViewportRect.Contains(new Point((int)CAB.position.X, (int)CAB.position.Y)))
                    {
                        CAB.alive = false;
                    }

                }
                else
                {
                    CAB.alive = true;
                    CAB.position = new Vector2(MathHelper.Lerp(ViewportRect.Width * minEnemyHeight, ViewportRect.Width
                        * maxEnemyHeight, (float)random.NextDouble()), ViewportRect.Top);
                    CAB.velocity = new Vector2(0f, 2.5f);
                }

            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The clear color shows only where no sprite covers the screen.
            GraphicsDevice.Clear(Color.CornflowerBlue);



            // Deferred mode draws in call order, so later calls land on top: background first,
            // then bullets, obstacles and pickups, then wagon, gatling and HUD.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);


            if (gamestate == state.start)
            {
                // The start, help and end images are stretched over the full 800x600 screen.
                spriteBatch.Draw(start, new Rectangle(0, 0, 800, 600), Color.LightGray);
            }

            if (gamestate == state.end)
            {
                spriteBatch.Draw(end, new Rectangle(0, 0, 800, 600), Color.LightGray);
                // Final score printed over the end image.
                spriteBatch.DrawString(font, score.ToString(), new Vector2(450, 540), Color.Black);
            }

            if (gamestate == state.help)
            {
                spriteBatch.Draw(help, new Rectangle(0, 0, 800, 600), Color.LightGray);
            }
            if (gamestate == state.game)
            {
                myBackground.Draw(spriteBatch);

                // Only live pool entries are drawn; dead ones keep their last position but are
                // hidden.
                foreach (Objects cab in Bombs)
                {
                    if (cab.alive)
                    {
                        spriteBatch.Draw(cab.sprite, cab.position, Color.White);
                    }
                }
                foreach (Objects cab in Bombs2)
                {
                    if (cab.alive)
                    {
                        spriteBatch.Draw(cab.sprite, cab.position, Color.White);
                    }
                }
                foreach (Objects cab in trainBombs)
                {
                    if (cab.alive)
                    {
                        spriteBatch.Draw(cab.sprite, cab.position, Color.White);
                    }
                }
                foreach (Objects cab in Cactii)
                {
                    if (cab.alive)
                    {
                        spriteBatch.Draw(cab.sprite, cab.position, Color.White);
                    }
                }

                foreach (Objects trai in Train)
                {
                    if (trai.alive)
                    {
                        spriteBatch.Draw(trai.sprite, trai.position, Color.White);
                    }
                }

                foreach (Objects bolder in Boulder)
                {
                    if (bolder.alive)
                    {
                        spriteBatch.Draw(bolder.sprite, bolder.position, Color.White);
                    }
                }
                foreach (Objects gold in Gold)
                {
                    if (gold.alive)
                    {
                        spriteBatch.Draw(gold.sprite, gold.position, Color.White);
                    }
                }
                foreach (Objects liqu in Liquor)
                {
                    if (liqu.alive)
                    {
                        spriteBatch.Draw(liqu.sprite, liqu.position, Color.White);
                    }
                }
                //draw wagon
                spriteBatch.Draw(wagon.sprite, wagon.position, null, Color.White, wagon.rotation, wagon.center, 1f, SpriteEffects.None, 0);

                //draw cannon
                spriteBatch.Draw(gatling.sprite, wagon.position + gatling_pos, null, Color.White, gatling.rotation, gatling.center, 1f, SpriteEffects.None, 0);

                // HUD across the top: ammo label, revolver image, gold count and health icons at
                // fixed x positions.
                spriteBatch.DrawString(font, "Bullets loaded and ready: ", Vector2.Zero, Color.Yellow);

                // Indexed by ammo, which stays within 0 to 6 because FireBullet stops at 0 and
                // reload sets 6.
                spriteBatch.Draw(Revolver[ammo].sprite, new Vector2(265, 0), Color.White);

                spriteBatch.DrawString(font, "Gold Gathered: " + score.ToString(), new Vector2(320, 0), Color.Yellow);



                spriteBatch.DrawString(font, "Health: ", new Vector2(520, 0), Color.Yellow);
                // One icon per 20 health, 35 pixels apart from x 600 rightward. For example,
                // health 60 draws icons at 600, 635 and 670.
                if (health == 100)
                    spriteBatch.Draw(HP.sprite, new Vector2(740, 0), Color.White);
                if (health == 80 || health > 80)
                    spriteBatch.Draw(HP.sprite, new Vector2(705, 0), Color.White);
                if (health == 60 || health > 60)
                    spriteBatch.Draw(HP.sprite, new Vector2(670, 0), Color.White);
                if (health == 40 || health > 40)
                    spriteBatch.Draw(HP.sprite, new Vector2(635, 0), Color.White);
                if (health == 20 || health > 20)
                    spriteBatch.Draw(HP.sprite, new Vector2(600, 0), Color.White);
            }


            // Submits all queued sprites for this frame.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }

}

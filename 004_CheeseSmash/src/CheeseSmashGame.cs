/*
 * Runs a one-shot physics game: a flick on the touch screen launches a ball at a target resting on
 * a fixed shelf, and the camera follows the ball to the right. LoadContent builds the bodies and
 * geometries in a Farseer simulator and places them with resetBall. Update reads flicks while
 * aiming, then scrolls the view and resets once the ball drops below the screen. Draw renders the
 * world through the scroll matrix and then draws the title without it, so the title stays fixed.
 * The flags aimingShot and ballSoundActive are shared by Update, the collision handler and
 * resetBall.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;


namespace CheeseSmash
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class CheeseSmashGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;

        Texture2D backTexture;
        Rectangle backRectangle;

        /// <summary>
        /// Gravity is positive Y because screen coordinates grow downward, so bodies fall toward
        /// the bottom of the screen.
        /// </summary>
        PhysicsSimulator simulator = new PhysicsSimulator(new Vector2(0, 250));
        
        Texture2D targetTexture;
        Body targetBody;
        Geom targetGeom;
        Vector2 targetOrigin;

        Texture2D shelfTexture;
        Body shelfBody;
        Geom shelfGeom;
        Vector2 shelfOrigin;

        Texture2D ballTexture;
        Body ballBody;
        Geom ballGeom;
        Vector2 ballOrigin;

        /// <summary>
        /// True while the ball sits static at its launch point waiting for a flick; false while it
        /// is in flight.
        /// </summary>
        bool aimingShot;
        /// <summary>
        /// Limits the bang sound to one play per shot until resetBall clears it.
        /// </summary>
        bool ballSoundActive = false;
        /// <summary>
        /// Horizontal scroll applied to the world; it is zero or negative, so the scene moves left
        /// as the ball travels right.
        /// </summary>
        float xOffset = 0;
        Matrix transformation;

        int width;
        int height;
        int scrollMargin;
        float backScrollSpeed;
        SoundEffect bangSound;

        public CheeseSmashGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            // 333333 ticks is about 33.3 ms, so Update is targeted at roughly 30 times a second.
            TargetElapsedTime = System.TimeSpan.FromTicks(333333 );
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Only flicks are enabled, so the gesture loop in Update sees no other gesture types.
            TouchPanel.EnabledGestures = GestureType.Flick;
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Load a SpriteFont
            font = Content.Load<SpriteFont>(@"MessageFont");

            width = GraphicsDevice.Viewport.Width;
            height = GraphicsDevice.Viewport.Height;
            // The ball must stay at least this far from the right edge; at a width of 800 it is 80
            // pixels.
            scrollMargin = width / 10;

            transformation = Matrix.CreateTranslation(0, 0, 0);

            backTexture = Content.Load<Texture2D>(@"images\Background");
            // The background is five screens wide, so scrolling keeps showing background until the
            // offset nears four screen widths.
            backRectangle = new Rectangle(0, 0, width * 5, height);
            backScrollSpeed = width/400f;

            shelfTexture = Content.Load<Texture2D>(@"images\shelf");
            shelfOrigin = new Vector2(shelfTexture.Width / 2f, shelfTexture.Height / 2f);

            shelfBody = BodyFactory.Instance.CreateRectangleBody(shelfTexture.Width, shelfTexture.Height, 1);
            // A static body is not moved by gravity or collisions, so the shelf stays put while
            // the target rests on it.
            shelfBody.IsStatic = true;
            shelfBody.Position = new Vector2(550, 400);
            simulator.Add(shelfBody);

            shelfGeom = GeomFactory.Instance.CreateRectangleGeom(shelfBody, shelfTexture.Width, shelfTexture.Height);
            shelfGeom.RestitutionCoefficient = .3f;
            shelfGeom.FrictionCoefficient = .5f;
            simulator.Add(shelfGeom);

            targetTexture = Content.Load<Texture2D>(@"images\Target");
            targetOrigin = new Vector2(targetTexture.Width / 2f, targetTexture.Height / 2f);

            targetBody = BodyFactory.Instance.CreateRectangleBody(targetTexture.Width, targetTexture.Height, 3);
            // This start point is replaced by resetBall, which lifts the target to Y 300 so it
            // drops onto the shelf.
            targetBody.Position = new Vector2(550, 400);
            simulator.Add(targetBody);

            targetGeom = GeomFactory.Instance.CreateRectangleGeom(targetBody, targetTexture.Width, targetTexture.Height);
            targetGeom.RestitutionCoefficient = .3f;
            targetGeom.FrictionCoefficient = .5f;
            simulator.Add(targetGeom);

            ballTexture = Content.Load<Texture2D>(@"images\Ball");
            ballOrigin = new Vector2(ballTexture.Width / 2f, ballTexture.Height / 2f);

            ballBody = BodyFactory.Instance.CreateCircleBody(ballTexture.Width / 2f, 1);
            ballBody.Position = new Vector2(40, 400);
            // The ball stays static until a flick, so gravity cannot pull it away before the shot.
            ballBody.IsStatic = true;
            simulator.Add(ballBody);

            // resetBall only changes bodies and flags, so it can run here before the ball geometry
            // exists.
            resetBall();
            

            ballGeom = GeomFactory.Instance.CreateCircleGeom(ballBody, (ballTexture.Width / 2), 50);
            ballGeom.RestitutionCoefficient = .3f;
            ballGeom.FrictionCoefficient = .5f;
            // Attaching ballHits lets the game play a sound when the ball hits something.
            ballGeom.OnCollision += new CollisionEventHandler(ballHits);
            simulator.Add(ballGeom);

            aimingShot = true;
            
            bangSound = Content.Load<SoundEffect>(@"sounds\explodeSound");
            resetBall();
        }
        /// <summary>
        /// Returning true in every case lets the simulator go on resolving each contact; the method
        /// only chooses whether to play the sound. Contacts with the shelf are skipped, so only a
        /// hit on the target, or on any other geometry, plays the bang.
        /// </summary>
        bool ballHits(Geom geometry1, Geom geometry2, ContactList contactList)
        {
            if (ballSoundActive) return true;
            if (geometry1 == shelfGeom || geometry2 == shelfGeom) return true;

            ballSoundActive = true;
            bangSound.Play();
            return true;
        }
        /// <summary>
        /// Puts the target and ball back at their start, clears their motion and returns to aiming.
        /// It also resets the scroll, so the view snaps back to the left edge.
        /// </summary>
        void resetBall()
        {
            xOffset = 0;
            targetBody.Position = new Vector2(550, 300);
            targetBody.Rotation = 0;
            targetBody.AngularVelocity = 0;
            targetBody.LinearVelocity = Vector2.Zero;

            ballBody.Position = new Vector2(40, 400);
            ballBody.Rotation = 0;
            ballBody.LinearVelocity = Vector2.Zero;
            ballBody.IsStatic = true;

            aimingShot = true;
            ballSoundActive = false;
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
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();
            if (aimingShot)
            {
                while (TouchPanel.IsGestureAvailable)
                {
                    GestureSample gesture = TouchPanel.ReadGesture();

                    if (gesture.GestureType == GestureType.Flick)
                    {
                        aimingShot = false;
                        ballBody.IsStatic = false;
                        // The flick delta is scaled down before it becomes an impulse: a flick of
                        // (900, -600) gives (600, -400), sending the ball right and upward.
                        ballBody.ApplyImpulse(Vector2.Divide(gesture.Delta, 1.5f));
                    }
                }
            }
            else
            {
                // Flicks made in flight are dropped, not kept for the next shot.
                while (TouchPanel.IsGestureAvailable)
                    TouchPanel.ReadGesture();
                // Scrolls only once the ball passes the margin: with width 800, margin 80 and ball
                // X 760, the offset is 800 - 840 = -40.
                if (ballGeom.Position.X + scrollMargin > width) {
                    xOffset = width - (ballGeom.Position.X + scrollMargin);
                }
                // A ball that has fallen below the bottom of the screen ends the shot.
                if (ballGeom.Position.Y > height)
                {
                    resetBall();
                }
            }


            transformation = Matrix.CreateTranslation(xOffset, 0, 0);

            

            // The step is the elapsed milliseconds times 0.0005, which is half the elapsed time in
            // seconds, so the simulation runs at half real speed: 33 ms gives a step of 0.0165.
            simulator.Update(gameTime.ElapsedGameTime.Milliseconds * .0005f);
            base.Update(gameTime);
        }
        void drawString(string message)
        {
            // Centres the text across the screen width; it is drawn at the top row.
            int left = (int)((width - font.MeasureString(message).X)/2);
            spriteBatch.DrawString(font, message,new Vector2(left,0),Color.White);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // The translation matrix moves all world sprites by xOffset, so this batch draws
            // everything that scrolls.
            spriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, transformation);
            spriteBatch.Draw(backTexture, backRectangle, Color.White);
            
            // The sprite origin is the texture centre, matching the body position at the shape's
            // centre, so the sprite turns about the same point as the physics shape.
            spriteBatch.Draw(targetTexture, targetGeom.Position, null, Color.White, targetGeom.Rotation,
                targetOrigin, 1f, SpriteEffects.None, 1);

            spriteBatch.Draw(shelfTexture, shelfGeom.Position, null, Color.White, shelfGeom.Rotation,
                shelfOrigin, 1f, SpriteEffects.None, 1);

            spriteBatch.Draw(ballTexture, ballGeom.Position, null, Color.White, ballGeom.Rotation,
                ballOrigin, 1f, SpriteEffects.None, 1);

            spriteBatch.End();

            // A batch with no matrix keeps the title in place while the world scrolls.
            spriteBatch.Begin();
            drawString("Destruction Golf");
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}

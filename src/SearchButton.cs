/*
 * Shows a textured square icon at an object's world position, which the player searches by holding
 * X on the controller. Textures and vertex arrays are static and shared by every instance, so
 * initialise and loadContent must run before any instance updates or draws. Each frame, update
 * advances a three-state machine (not searched, being searched, searched) and returns true on the
 * frame a hold completes. Draw then picks a texture and vertex set from that state. While a search
 * is in progress, the timer quad's top edge slides down toward its fixed bottom edge over
 * startTime milliseconds.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

/*
This button is only used for showing an interactions possible be hanging around an object.
*/

namespace ScaryHouse
{
    public class SearchButton
    {
        #region Fields
        static Texture2D interactionTexture;
        static Texture2D emptyIconTexture;
        static Texture2D interactionTimerTexture;
        /// <summary>
        /// Two triangles forming a 20 by 20 square, centred on the local origin at z = -6, built
        /// once by initialise.
        /// </summary>
        public static VertexPositionNormalTexture[] interactionVertices;
        /// <summary>
        /// Same square as interactionVertices, but its three top vertices are moved each frame
        /// while a search is in progress.
        /// </summary>
        static VertexPositionNormalTexture[] timerVertices;
        static float dimensions;
        static float depth;
        static float top;
        static float bottom;
        static float left;
        static float right;
        Matrix world;
        enum State { notSearched, beingSearched, Searched };
        State state = State.notSearched;
        /// <summary>
        /// Length of the hold needed to finish a search, in milliseconds.
        /// </summary>
        float startTime = 1000;
        /// <summary>
        /// Set true by every update and cleared after a draw with the "ShadowedScene" technique.
        /// </summary>
        public bool drawButton;
        /// <summary>
        /// Milliseconds left in the current hold; set to startTime whenever a search starts.
        /// </summary>
        float currentTime;
        #endregion

        #region Initialisation/Load/Reset
        /// <summary>
        /// Initialise the static vertices.
        /// </summary>
        public static void initialise()
        {
            // Vertices 0 to 2 and 3 to 5 are the two triangles. U is 0 on the right edge and 1 on
            // the left; V is 0 at the top and 1 at the bottom.
            interactionVertices = new VertexPositionNormalTexture[6];
            dimensions = 20f;
            depth = 6f;
            top = (dimensions * 0.5f);
            bottom = -(dimensions * 0.5f);
            left = -(dimensions * 0.5f);
            right = (dimensions * 0.5f);
            interactionVertices[0] = new VertexPositionNormalTexture(new Vector3(right, bottom, -depth), Vector3.Forward, new Vector2(0, 1));
            interactionVertices[1] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            interactionVertices[2] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            interactionVertices[3] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            interactionVertices[4] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            interactionVertices[5] = new VertexPositionNormalTexture(new Vector3(left, top, -depth), Vector3.Forward, new Vector2(1, 0));

            timerVertices = new VertexPositionNormalTexture[6];
            // Fills timerVertices with the full square, so the timer starts at full height.
            resetTimerVertices();
        }

        /// <summary>
        /// Load the interaction button's textures.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            interactionTexture = Content.Load<Texture2D>("searchIcon");
            emptyIconTexture = Content.Load<Texture2D>("emptyIcon");
            interactionTimerTexture = Content.Load<Texture2D>("searchingIcon");
        }

        /// <summary>
        /// Reset the vertices for the timer.
        /// </summary>
        static void resetTimerVertices()
        {
            // Rebuilds the full square because updateInteractionTimer has moved vertices 1, 4 and
            // 5 during any earlier search.
            timerVertices[0] = new VertexPositionNormalTexture(new Vector3(right, bottom, -depth), Vector3.Forward, new Vector2(0, 1));
            timerVertices[1] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            timerVertices[2] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            timerVertices[3] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            timerVertices[4] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            timerVertices[5] = new VertexPositionNormalTexture(new Vector3(left, top, -depth), Vector3.Forward, new Vector2(1, 0));
        }

        /// <summary>
        /// Reset the timer.
        /// </summary>
        void resetTimer()
        {
            resetTimerVertices();
            currentTime = startTime;
        }
        #endregion

        #region Update/Draw
        /// <summary>
        /// Update the timer used for the hold interaction.
        /// </summary>
        bool updateInteractionTimer(GameTime gt)
        {
            // At about 16 ms per frame, the 1000 ms hold drains in roughly 60 frames.
            currentTime -= gt.ElapsedGameTime.Milliseconds;
            // The fraction of time remaining: 1 at the start, 0 or below when done.
            float fractionLeft = currentTime / startTime;
            // Only the top vertices (1, 4, 5) move, so the bar shrinks toward the bottom edge. For
            // example, with 250 ms left the fraction is 0.25, so newY = -10 + 20 * 0.25 = -5.
            float newY = bottom + (dimensions * fractionLeft);
            timerVertices[1].Position.Y = newY;
            timerVertices[4].Position.Y = newY;
            timerVertices[5].Position.Y = newY;
            // Raising the top V to 1 - fraction (0.75 in the example above) crops the texture
            // instead of squashing it, so the visible part keeps its scale.
            timerVertices[1].TextureCoordinate.Y = 1 - fractionLeft;
            timerVertices[4].TextureCoordinate.Y = 1 - fractionLeft;
            timerVertices[5].TextureCoordinate.Y = 1 - fractionLeft;
            // currentTime can overshoot below zero on the last frame; any value at or below zero
            // counts as finished.
            return currentTime <= 0;
        }

        /// <summary>
        /// Set up this gameobject.
        /// </summary>
        public void setUp(Matrix world, bool searched)
        {
            this.world = world;
            // An object that was already searched starts in Searched, so it draws no button and
            // cannot report completion again.
            if (searched) state = State.Searched;
            else state = State.notSearched;
        }

        /// <summary>
        /// Update all aspects of this gameobject.
        /// </summary>
        public bool update(GameTime gt)
        {
            drawButton = true;
            switch (state)
            {
                case State.notSearched:
                    // On the first frame X is held, the timer is only reset and no time is
                    // subtracted; the countdown starts on the next frame.
                    if (Game1.controllingPlayers.buttonHeld(0, Buttons.X))
                    {
                        resetTimer();
                        state = State.beingSearched;
                        SoundEffects.playSearching();
                    }
                    break;

                case State.beingSearched:
                    if (Game1.controllingPlayers.buttonHeld(0, Buttons.X))
                    {
                        // updateInteractionTimer runs only while X is still held, so time passes
                        // only during an unbroken hold.
                        if (updateInteractionTimer(gt))
                        {
                            SoundEffects.stopSearching();
                            state = State.Searched;
                            // This is the only path that returns true. After it, the Searched case
                            // does nothing and update returns false.
                            return true;
                        }
                    }
                    else
                    {
                        // Releasing X cancels the search; the progress is lost because the next
                        // press calls resetTimer.
                        SoundEffects.stopSearching();
                        state = State.notSearched;
                    }
                    break;

                case State.Searched:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Draw the search button.
        /// </summary>
        public void draw(string technique)
        {
            // These parameters are set on the shared Game1.effect, so they overwrite whatever an
            // earlier draw left there.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(world);
            // Picks the timer texture while a search is in progress, the empty icon once searched,
            // and the search icon otherwise.
            Game1.effect.Parameters["xTexture"].SetValue(state == State.beingSearched ? interactionTimerTexture : state == State.Searched ? emptyIconTexture : interactionTexture);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            // Each pass draws two triangles from the vertex set for the current state; in Searched
            // nothing is drawn.
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                switch (state)
                {
                    case State.notSearched:
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, interactionVertices, 0, 2);
                        break;

                    case State.beingSearched:
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, timerVertices, 0, 2);
                        break;

                    case State.Searched:
                        // No button to search.
                        break;
                }
            }
            // drawButton stays false until the next update call sets it true again.
            if (technique == "ShadowedScene")
                drawButton = false;
        }

        /// <summary>
        /// Draw a search button.
        /// </summary>
        public static void drawSearched(string technique, VertexPositionNormalTexture[] searchedIconVertices)
        {
            // Sets the same parameters as draw, but with an identity world matrix, so the caller's
            // vertices must already be in world space.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(emptyIconTexture);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // The triangle count is the vertex count divided by 3 with integer division, so up
                // to two trailing vertices are ignored; 12 vertices give 4 triangles.
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, searchedIconVertices, 0, searchedIconVertices.Length / 3);
            }
        }
        #endregion
    }
}

/*
 * Runs the title-screen scene: a 1000 by 300 by 1000 room at the origin, a case board near its
 * north wall, extra content and a camera. update chooses between the camera's path mode and its
 * stats-viewing mode, then rebuilds the view matrix. draw renders everything twice, first into the
 * shadow map and then into the main target using that map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ScaryHouse
{
    public class TitleAnimation
    {
        public TitleCamera camera;
        SimpleRoom room;
        CaseBoard caseBoard;
        public AdditionalContent additionalContent;

        enum State { normal,stats }
        State state = State.normal;

        public TitleAnimation(ContentManager Content)
        {
            room = new SimpleRoom(Content,new Vector3(1000,300,1000),Vector3.Zero);
            // The camera starts at the room centre looking toward -Z, 250 units ahead. setUp must
            // run before any update, since it builds the points the camera reads.
            camera = new TitleCamera(room.centre,new Vector3(room.centre.X, room.centre.Y, room.centre.Z - room.dimensions.Z*0.25f), Vector3.Up);
            // 20 units in from the north edge at Z = -500, which puts the board at Z = -480.
            Vector3 statDisplayPos = new Vector3(room.centre.X, room.centre.Y, room.centre.Z - room.dimensions.Z * 0.5f + 20);
            caseBoard = new CaseBoard(Content,statDisplayPos ,MathHelper.PiOver2);
            camera.setUp();
            additionalContent = new AdditionalContent();
        }

        //reset the camera
        public void reset()
        {
            camera.reset();
        }

        public void startFromStats()
        {
            camera.startFromStats();
        }

        //update stuff!
        public void update()
        {
            if (additionalContent.texOutOfDate)
                additionalContent.createTex();

            switch (state)
            {
                case State.normal:
                    camera.update();
                    break;
                case State.stats:
                    camera.updateStats();
                    break;
            }
            // Runs in both states, so the view follows whatever position the camera step just set.
            camera.updateLookAt();
        }

        //set state to lookAtStats
        public void lookAtStats()
        {
            state = State.stats;
            camera.enterLookAtStats();
        }

        //exit stats
        public void exitStats()
        {
            // The camera is sent back toward its path before the state changes, so the next update
            // continues that glide in path mode.
            camera.exitLookAtStats();
            state = State.normal;
        }

        //draw!
        public void draw()
        {
            Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
            Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
            // Shadow pass: draws into the shadow-map target after clearing it to black with depth
            // 1.
            Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetShadowMap);
            Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            room.draw("ShadowMap");
            caseBoard.draw("ShadowMap");
            additionalContent.draw("ShadowMap");

            // The shadow target is unbound here before it is handed to the effect as a texture for
            // the scene pass.
            Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
            Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
            Game1.shadowMap = Game1.renderTargetShadowMap;

            room.draw("ShadowedScene");
            caseBoard.draw("ShadowedScene");
            additionalContent.draw("ShadowedScene");
            // Cleared so a later ShadowMap pass, which writes into that same target, doesn't also
            // receive it as xShadowMap.
            Game1.shadowMap = null;
        }
    }
}

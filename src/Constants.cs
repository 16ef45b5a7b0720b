/*
 * Holds the game's shared measurements and tuning values, in world units where metre is 100, plus
 * a degree-to-radian helper. Most values are compile-time constants built from metre or from each
 * other, so changing metre rescales door, player, room and reach sizes together. The few static
 * fields can be changed at runtime.
 */
using Microsoft.Xna.Framework;

namespace ScaryHouse
{
    //all the basic constants that are needed throughout the game e.g. sizes and speeds
    public static class Constants
    {
        public const int metre = 100;

        public const int collisionGridZoom = 4;
        public const int collisionGridBlockSize = 25;
        /// <summary>
        /// Static rather than const, so any code can reassign it at runtime; the same holds for
        /// windowDimensions, shelfD and ambientLight.
        /// </summary>
        public static Point mainHallDimensions = new Point(15, 20);
        /// <summary>
        /// Pathfinding cell size: 25 * 4 = 100 units, one metre per cell at the current values.
        /// </summary>
        public const int PFGridScale = collisionGridBlockSize * collisionGridZoom;
        public const int maxRooms = 5;

        public static Vector3 windowDimensions = new Vector3(metre, 120, 5);
        public static Vector3 shelfD = new Vector3(metre, 5, 50);
        /// <summary>
        /// Kitchen cabinets: 100 wide and 50 deep (RoomDecorVertex.addKitchenCabinet), one per
        /// wall_1m of counter.
        /// </summary>
        public const int cabW = metre;
        public const int cabD = metre / 2;
        public const int wall_1m = metre;
        public const float PIOVER2 = MathHelper.PiOver2;

        public static float degreeToRadian(float degrees)
        {
            return MathHelper.ToRadians(degrees);
        }

        public const int roomHeightStandard = 3 * metre;
        public const int doorWidth = metre;
        public const int doorHeight = 2 * doorWidth;
        /// <summary>
        /// With doorHeight at 200 the test picks exactly 235; any other door height is scaled by
        /// 1.175, e.g. 240 gives 282.
        /// </summary>
        public const int frontDoorHeight = (int)(doorHeight == 200 ? 235 : doorHeight * 1.175f);
        public const int doorDepth = 6;

        public const int doorFrameWidth = doorWidth / 5;
        public const int doorFrameHeight = doorHeight / 10;
        public const int doorFrameDepth = doorDepth;
        /// <summary>
        /// 0.2f * 100 truncates to 20, so these come to 800, 500, 500 and 800 units.
        /// </summary>
        public const int minLivingRoomDimensions = (int)(0.2f * metre) * 40;
        public const int minOfficeDimensions = (int)(0.2f * metre) * 25;
        public const int minKitchenDimensions = (int)(0.2f * metre) * 25;
        public const int minDiningDimensions = (int)(0.2f * metre) * 40;
        public const int maxWCDimensions = 600;
        public const int playerSize = metre / 2;
        public const int playerReach = metre + metre / 2;
        /// <summary>
        /// Derived chain at metre 100: reach 150, search reach 200, head height 150, crouching
        /// height 75, throw height 200.
        /// </summary>
        public const int playerSearchReach = playerReach + 50;

        public const int playerHeadHeight = playerReach;
        public const int playerCrouchingHeight = playerHeadHeight / 2;
        public const int playerLayingHeight = 20;

        public const int playerThrowHeight = playerHeadHeight + 50;

        public const float playerRunningSpeed = 0.6666f;
        public const float playerWalkingSpeed = 0.1667f;
        public const float playerCrouchingSpeed = 0.0833f;
        public const float playerMaxStamina = 1000;
        /// <summary>
        /// Stamina thresholds: 1000 - 25 = 975 for medium and 1000 - 250 = 750 for low.
        /// </summary>
        public const float playerMedStamina = playerMaxStamina - (playerMaxStamina / 40);
        public const float playerLowStamina = playerMaxStamina - (playerMaxStamina / 4);


        //enemy constants

        public const float enemyBaseWalkingSpeed = 0.175f;

        public const int pathFindPassesPerClick = 5;
        public const int pathFindMaxPasses = 2000;

        /// <summary>
        /// 150 + 100 = 250, one metre beyond the player's reach.
        /// </summary>
        public const int enemyReach = playerReach + metre;

        //Graphics constants
        public const float maxTorchPower = 1.5f;
        public const float fogStart = 1000;
        public const float fogEnd = 2000;
        public const float viewDepth = 2500;
        public const int cameraWidth = 1280;
        public const int cameraHeight = 720;
        public static float ambientLight = 0.05f;
    }
}

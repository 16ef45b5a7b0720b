using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ScaryHouse {
    public class KeyManager {
        public Key[] keys;
        int[] keyOrder;
        int[] roomOrder;
        public KeyManager(int quantity) {
            keys = new Key[quantity];
            keyOrder = new int[quantity];
            roomOrder = new int[quantity];
            for(int c = 0; c < keys.Length; c++) {
                keys[c] = new Key();
            }
        }

        /// <summary>
        /// Places every key. Each wing case also locks a pair of main-hall doors to the key that
        /// follows in keyOrder.
        /// </summary>
        public void setUp(int[] wingStartIndices) {
            Game1.shuffleArray(ref roomOrder);
            // Moves the 0 entry to the last slot. The final iteration then takes case 0, the only
            // case that does not read keyOrder[c + 1].
            if(roomOrder[roomOrder.Length - 1] != 0) {
                for(int c = 0; c < roomOrder.Length - 1; c++) {
                    if(roomOrder[c] == 0) {
                        roomOrder[c] = roomOrder[roomOrder.Length - 1];
                        roomOrder[roomOrder.Length - 1] = 0;
                        break;
                    }
                }
            }
            shuffleKeyOrder();
            int groundHallIndex = 0;
            int firstFloorHallIndex = 0;
            // If a hall type is missing, its index stays 0. If a type repeats, the last match
            // wins.
            for(int c = 0; c < Game1.gameplay.house.rooms.Count(); c++) {
                if(Game1.gameplay.house.rooms[c].type == Room.Type.mainHallGF) {
                    groundHallIndex = c;
                } else if(Game1.gameplay.house.rooms[c].type == Room.Type.mainHall1F) {
                    firstFloorHallIndex = c;
                }
            }
            int indexChoice = 0;
            for(int c = 0; c < roomOrder.Length; c++) {
                switch(roomOrder[c]) {
                    //Make the Ground Floor main hall the possible index choice and place the key there.
                    case 0:
                        indexChoice = groundHallIndex;
                        positionKey(keyOrder[c], indexChoice);
                        break;
                    //Set the possible index choice to a random value between the first room
                    //and the start of the 2nd wing. Place the key in the room.
                    //Assign the next key to the appropriate door locked by this key.
                    case 1:
                        // Random.Next excludes the upper bound, so each wing range stops just
                        // before the next wing's first room.
                        indexChoice = findAppropriateRoom(0, wingStartIndices[1]);
                        positionKey(keyOrder[c], indexChoice);
                        Game1.gameplay.house.rooms[groundHallIndex].doors[3].setLockedDoor(keyOrder[c + 1]);
                        Game1.gameplay.house.rooms[groundHallIndex].doors2[3].setLockedDoor(keyOrder[c + 1]);
                        break;
                    //Set the possible index choice to a random value between the wing 2 start and the
                    //wing 3 start. Place the key and assign the next key.
                    case 2:
                        indexChoice = findAppropriateRoom(wingStartIndices[1], wingStartIndices[2]);
                        positionKey(keyOrder[c], indexChoice);
                        Game1.gameplay.house.rooms[groundHallIndex].doors[1].setLockedDoor(keyOrder[c + 1]);
                        Game1.gameplay.house.rooms[groundHallIndex].doors2[1].setLockedDoor(keyOrder[c + 1]);
                        break;
                    //Set the possible index choice to a random value between the wing 3 start and the
                    //wing 4 start. Place the key and assign the next key.
                    case 3:
                        indexChoice = findAppropriateRoom(wingStartIndices[2], wingStartIndices[3]);
                        positionKey(keyOrder[c], indexChoice);
                        Game1.gameplay.house.rooms[firstFloorHallIndex].doors[3].setLockedDoor(keyOrder[c + 1]);
                        Game1.gameplay.house.rooms[firstFloorHallIndex].doors2[3].setLockedDoor(keyOrder[c + 1]);
                        break;
                    //Set the possible index choice to a random value between the wing 4 start and the
                    //second to last room. Place the key and assign the last key.
                    case 4:
                        // The upper bound Count - 2 is excluded, so the last two rooms never
                        // receive a key here.
                        indexChoice = findAppropriateRoom(wingStartIndices[3], Game1.gameplay.house.rooms.Count() - 2);
                        positionKey(keyOrder[c], indexChoice);
                        Game1.gameplay.house.rooms[firstFloorHallIndex].doors[1].setLockedDoor(keyOrder[c + 1]);
                        Game1.gameplay.house.rooms[firstFloorHallIndex].doors2[1].setLockedDoor(keyOrder[c + 1]);
                        break;
                }
            }
        }

        void shuffleKeyOrder() {
            Game1.shuffleArray(ref keyOrder);
            // Swaps key 0 to the front, so whenever the array holds a 0 the first placed key is
            // key 0.
            if(keyOrder[0] != 0) {
                for(int c = 1; c < keyOrder.Length; c++) {
                    if(keyOrder[c] == 0) {
                        keyOrder[c] = keyOrder[0];
                        keyOrder[0] = 0;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Equal bounds give startIndex. A start greater than finish makes Random.Next throw.
        /// </summary>
        int findAppropriateRoom(int startIndex, int finishIndex) {

            return Game1.random.Next(startIndex, finishIndex);

        }

        void positionKey(int keyIndex, int roomIndex) {
            // The key's index also becomes its lockIndex.
            keys[keyIndex].setUp(keyIndex, Game1.gameplay.house.rooms[roomIndex]);
        }

        public bool playerHasKey(int lockIndex) {
            for(int c = 0; c < keys.Length; c++) {
                // The answer comes from the first key with a matching lockIndex. Later matches are
                // not checked.
                if(keys[c].lockIndex == lockIndex) {
                    return keys[c].state == Key.State.playerHas;
                }
            }
            return false;
        }

        public void update(GameTime gt) {
            for(int c = 0; c < keys.Length; c++) {
                keys[c].update(gt);
            }
        }

        public void draw(string technique) {
            for(int c = 0; c < keys.Length; c++) {
                keys[c].draw(technique);
            }
        }

        public void draw() {
            for(int c = 0; c < keys.Length; c++) {
                keys[c].draw();
            }
        }
    }
}

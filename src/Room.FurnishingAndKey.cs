using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    public partial class Room
    {
        //specific room decoration methods
        void addBedWithBedsideCabinets()//pick one of each
        {
            // The walls are tried in shuffled order, and the first one with no door gets the bed.
            Game1.shuffleArray(ref wallOrderCheck);
            int bedType = Game1.random.Next(0,3);//3 bed types
            //first of all position bed on a random wall next to which there's no door (bed will be moved later if needed)
            for (int i = 0; i < wallOrderCheck.Length; i++)
            {
                switch (wallOrderCheck[i])
                {
                    case 0:
                    if (!door1Present[0])
                    {
                        // misc keeps the bed's wall index. addWardrobes reads it to give that wall
                        // no wardrobes, so the bed must be placed first. If every wall has a door,
                        // no bed is added and misc keeps its earlier value.
                        misc = 0;//record also which wall has the bed
                        // Wall 0 is the -Z wall and faces Pi, 1 is +X (PiOver2), 2 is +Z (0) and 3
                        // is -X (-PiOver2). The same mapping is used by every placement below.
                        Vector3 bedPosition = new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f);
                        positionBed(bedPosition, bedType, MathHelper.Pi);//rotate bedPosition by an initial value
                        // One type is chosen for both cabinets, so the pair always matches each
                        // other.
                        int bedSideCabinetType = Game1.random.Next(0,3);//3 bed types, so the bed side cabinet will be compatible with the bed
                        // The cabinets sit 125 either side of the bed centre, along the wall.
                        positionBedCabinet(new Vector3(bedPosition.X - 125, bedPosition.Y, bedPosition.Z), MathHelper.Pi, bedSideCabinetType);
                        positionBedCabinet(new Vector3(bedPosition.X + 125, bedPosition.Y, bedPosition.Z), MathHelper.Pi, bedSideCabinetType);
                        return;
                    }
                    break;
                    case 1:
                    if (!door1Present[1])
                    {
                        misc = 1;
                        Vector3 bedPosition = new Vector3(centre.X +  dimensions.X * 0.5f, centre.Y, centre.Z);
                        positionBed(bedPosition, bedType, MathHelper.PiOver2);//rotate bedPosition by an initial value
                        int bedSideCabinetType = Game1.random.Next(0,3);//3 bed types, so the bed side cabinet will be compatible with the bed
                        positionBedCabinet(new Vector3(bedPosition.X , bedPosition.Y, bedPosition.Z - 125f), MathHelper.PiOver2, bedSideCabinetType);
                        positionBedCabinet(new Vector3(bedPosition.X , bedPosition.Y, bedPosition.Z + 125f), MathHelper.PiOver2, bedSideCabinetType);
                        return;
                    }
                    break;
                    case 2:
                    if (!door1Present[2])
                    {
                        misc = 2;
                        Vector3 bedPosition = new Vector3(centre.X, centre.Y, centre.Z + dimensions.Z * 0.5f);
                        positionBed(bedPosition, bedType, 0);//rotate bedPosition by an initial value
                        int bedSideCabinetType = Game1.random.Next(0,3);//3 bed types, so the bed side cabinet will be compatible with the bed
                        positionBedCabinet(new Vector3(bedPosition.X - 125, bedPosition.Y, bedPosition.Z), 0, bedSideCabinetType);
                        positionBedCabinet(new Vector3(bedPosition.X + 125, bedPosition.Y, bedPosition.Z), 0, bedSideCabinetType);
                        return;
                    }
                    break;
                    case 3:
                    if (!door1Present[3])
                    {
                        misc = 3;
                        Vector3 bedPosition = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z);
                        positionBed(bedPosition, bedType, -MathHelper.PiOver2);//rotate bedPosition by an initial value
                        int bedSideCabinetType = Game1.random.Next(0,3);//3 bed types, so the bed side cabinet will be compatible with the bed
                        positionBedCabinet(new Vector3(bedPosition.X , bedPosition.Y, bedPosition.Z - 125f), -MathHelper.PiOver2, bedSideCabinetType);
                        positionBedCabinet(new Vector3(bedPosition.X , bedPosition.Y, bedPosition.Z + 125f), -MathHelper.PiOver2, bedSideCabinetType);
                        return;
                    }
                    break;
                }
            }
        }
        void positionBed(Vector3 position, int bedType, float rotation)
        {
            // A bedType outside 0..2 adds no bed.
            switch (bedType)
            {
                case 0:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bed1, position, rotation, floor));
                break;

                case 1:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bed2, position, rotation, floor));
                break;

                case 2:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bed3, position, rotation, floor));
                break;
            }
        }
        void positionBedCabinet(Vector3 position, float rotation, int selection)//0, 1 or 2 - matching bed 1, 2 or 3
        {
            // Next(0, 4) returns 0..3, so each side keeps its cabinet with a 3 in 4 chance. Both
            // sides are drawn separately, so the bed can have 0, 1 or 2 cabinets.
            if(Game1.random.Next(0, 4) != 0)//in 1 of 4 bedsides there won't be a bedside cabinet
            switch (selection)
            {
                case 0:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedCabinet1, position, rotation, floor));
                break;

                case 1:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedCabinet2, position, rotation, floor));
                break;

                case 2:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedCabinet3, position, rotation, floor));
                break;
            }
        }
        void addWardrobes()
        {
            int wardrobeWidth = 250;
            int minDistFromDoor = 200;
            int minDistFromBedCentre = 400;

            // Whole wardrobes per wall, for example 1000 / 250 = 4. The bed's wall (misc) gets 0.
            int wardrobesPerWallX = (int)(misc == 0 ? 0 : (dimensions.X / wardrobeWidth));
            int wardrobesPerWallZ = (int)(misc == 1 ? 0 : (dimensions.Z / wardrobeWidth));
            int wardrobesPerWallX2 = (int)(misc == 2 ? 0 : (dimensions.X / wardrobeWidth));
            int wardrobesPerWallZ2 = (int)(misc == 3 ? 0 : (dimensions.Z / wardrobeWidth));

            //get bed position to fill the wardrobes' wall around the bed
            Vector3 bedCentre = new Vector3();
            // This keeps the position of the last bed in the list. With no bed it stays at the
            // origin, so slots within 400 of the origin are skipped.
            for (int i = 0; i < roomDecorModel.Count(); i++)
            {
                if (roomDecorModel[i].type == RoomDecorModel.Type.bed1 || roomDecorModel[i].type == RoomDecorModel.Type.bed2 ||
                    roomDecorModel[i].type == RoomDecorModel.Type.bed3)
                {
                    bedCentre = roomDecorModel[i].position;
                }
            }
            //find wall with more space, in which case don't position any wardrobes on the other wall
            if (dimensions.X > dimensions.Z)
            {
                // A door takes away one slot. This can bring a count to -1, and the loop then
                // simply does not run.
                if(door1Present[0]) wardrobesPerWallX --;//leave some space for the door
                if(door1Present[2]) wardrobesPerWallX2 --;
                if (wardrobesPerWallX > wardrobesPerWallX2)
                {
                    // The first centre is half a width in from the corner. For centre.X 0 and
                    // width 1000 this gives -375, -125, 125 and 375, so the wardrobes touch edge
                    // to edge.
                    float startingXPosition = centre.X - dimensions.X * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                    Vector3 wardrobePosition = new Vector3(startingXPosition, centre.Y, centre.Z - dimensions.Z * 0.5f);
                    for (int i = 0; i < wardrobesPerWallX; i++)
                    {
                        wardrobePosition.X = startingXPosition + i * wardrobeWidth;
                        //now check if the wardrobe is far away enough from any doors in the room
                        bool distFromDoorFine = true;
                        for (int j = 0; j < doorCentre.Length; j++)
                        {
                            // A slot is dropped if it is closer than 200 to any door centre,
                            // including doors on other walls.
                            if (Vector3.Distance(wardrobePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                        }
                        // The check is against the bed centre, so the wardrobes leave a gap around
                        // the bed on its own wall.
                        if (distFromDoorFine && Vector3.Distance(wardrobePosition, bedCentre) > minDistFromBedCentre)
                        {
                            positionWardrobe(wardrobePosition, Game1.random.Next(0,3), MathHelper.Pi);
                        }
                    }
                }
                else
                {
                    float startingXPosition = centre.X - dimensions.X * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                    Vector3 wardrobePosition = new Vector3(startingXPosition, centre.Y, centre.Z + dimensions.Z * 0.5f);
                    for (int i = 0; i < wardrobesPerWallX2; i++)
                    {
                        wardrobePosition.X = startingXPosition + i * wardrobeWidth;
                        //now check if the wardrobe is far away enough from any doors in the room
                        bool distFromDoorFine = true;
                        for (int j = 0; j < doorCentre.Length; j++)
                        {
                            if (Vector3.Distance(wardrobePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                        }
                        if (distFromDoorFine && Vector3.Distance(wardrobePosition, bedCentre) > minDistFromBedCentre)
                        {
                            positionWardrobe(wardrobePosition, Game1.random.Next(0,3), 0);
                        }
                    }
                }
            }
            else
            {
                if(door1Present[1]) wardrobesPerWallZ --;
                if(door1Present[3]) wardrobesPerWallZ2 --;
                if (wardrobesPerWallZ > wardrobesPerWallZ2)
                {
                    float startingZPosition = centre.Z - dimensions.Z * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                    Vector3 wardrobePosition = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, startingZPosition);
                    for (int i = 0; i < wardrobesPerWallZ; i++)
                    {
                        wardrobePosition.Z = startingZPosition + i * wardrobeWidth;
                        //now check if the wardrobe is far away enough from any doors in the room
                        bool distFromDoorFine = true;
                        for (int j = 0; j < doorCentre.Length; j++)
                        {
                            if (Vector3.Distance(wardrobePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                        }
                        if (distFromDoorFine && Vector3.Distance(wardrobePosition, bedCentre) > minDistFromBedCentre)
                        {
                            positionWardrobe(wardrobePosition, Game1.random.Next(0,3), MathHelper.PiOver2);
                        }
                    }
                }
                else
                {
                    float startingZPosition = centre.Z - dimensions.Z * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                    Vector3 wardrobePosition = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, startingZPosition);
                    for (int i = 0; i < wardrobesPerWallZ2; i++)
                    {
                        wardrobePosition.Z = startingZPosition + i * wardrobeWidth;
                        //now check if the wardrobe is far away enough from any doors in the room
                        bool distFromDoorFine = true;
                        for (int j = 0; j < doorCentre.Length; j++)
                        {
                            if (Vector3.Distance(wardrobePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                        }
                        if (distFromDoorFine && Vector3.Distance(wardrobePosition, bedCentre) > minDistFromBedCentre)
                        {
                            positionWardrobe(wardrobePosition, Game1.random.Next(0,3), -MathHelper.PiOver2);
                        }
                    }
                }
            }
        }
        void positionWardrobe(Vector3 position, int wardrobeType, float rotation)
        {
            // A type outside 0..2 adds nothing.
            switch (wardrobeType)
            {
                case 0:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedWardrobe1, position, rotation, floor));
                break;

                case 1:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedWardrobe2, position, rotation, floor));
                break;

                case 2:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bedWardrobe3, position, rotation, floor));
                break;
            }   
        }
        void createBaseBathroom()//bathroom requires a door, so there is always at least 1
        {
            // misc is shared state between the room builders, so call order matters. Here it
            // restarts at 0 and placeBathroomItem raises it on every call. The first free wall in
            // the shuffled order gets the toilet, the second the sink and the third the bath.
            misc = 0;//running count of how many bathroom items have been placed so far from previous function; addToilet, addSink etc... in the correct order
            //randomly fill bathroom walls with bathroom items, starting with the toilet which gets placed at first available wall
            Game1.shuffleArray(ref wallOrderCheck);
            for (int i = 0; i < wallOrderCheck.Length; i++)
            {
                switch (wallOrderCheck[i])
                {
                    case 0:
                    if (!door1Present[0])
                    {
                        Vector3 positionOfItem = new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f);
                        placeBathroomItem(positionOfItem, MathHelper.Pi);//rotated by a value appropriate for the wall
                    }
                    break;
                    case 1:
                    if (!door1Present[1])
                    {
                        Vector3 positionOfItem = new Vector3(centre.X +  dimensions.X * 0.5f, centre.Y, centre.Z);
                        placeBathroomItem(positionOfItem, MathHelper.PiOver2);//rotated by a value appropriate for the wall
                    }
                    break;
                    case 2:
                    if (!door1Present[2])
                    {
                        Vector3 positionOfItem = new Vector3(centre.X, centre.Y, centre.Z + dimensions.Z * 0.5f);
                        placeBathroomItem(positionOfItem, 0);//rotated by a value appropriate for the wall
                    }
                    break;
                    case 3:
                    if (!door1Present[3])
                    {
                        Vector3 positionOfItem = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z);
                        placeBathroomItem(positionOfItem, -MathHelper.PiOver2);//rotated by a value appropriate for the wall
                    }
                    break;
                }
            }
            //shower (small rooms will always get a shower)
            if (dimensions.X < 600f && dimensions.Z < 600f || Game1.random.Next(0,2) == 0)
            {
                placeShower();
            }
        }
        void placeBathroomItem(Vector3 position, float rotation)
        {
            // misc is the number of items placed so far. A fourth free wall reaches no case and
            // adds nothing, but misc still goes up.
            switch (misc)
            {
                case 0:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.toilet, position, rotation, floor));
                break;

                case 1:
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bathSink, position, rotation, floor));
                break;

                case 2:
                // The bath is added only when both sides exceed 500. A smaller room just skips it,
                // and misc still moves on so nothing else takes that wall.
                if(dimensions.X > 500f && dimensions.Z > 500f)
                {
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bath, position, rotation, floor));
                }
                break;
            }
            misc++;
        }
        void placeShower()
        {
            Vector3 position;
            // One wall is drawn at random and there is no retry. If the drawn wall has a door, the
            // room gets no shower.
            switch (Game1.random.Next(0,4))
            {
                case 0:
                if (!door1Present[0])
                {
                    // The shower sits in a corner of the room rather than mid-wall. The corner is
                    // picked from the half-dimensions on both axes.
                    position = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, centre.Z - dimensions.Z * 0.5f);
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.shower, position, MathHelper.Pi, floor));
                }
                break;

                case 1:
                if (!door1Present[1])
                {
                    position = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, centre.Z + dimensions.Z * 0.5f);
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.shower, position, MathHelper.PiOver2, floor));
                }
                break;

                case 2:
                if (!door1Present[2])
                {
                    position = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z + dimensions.Z * 0.5f);
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.shower, position, 0f, floor));
                }
                break;

                case 3:
                if (!door1Present[3])
                {
                    position = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z - dimensions.Z * 0.5f);
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.shower, position, -MathHelper.PiOver2, floor));
                }
                break;
            }
        }
        void createDressingRoom()
        {
            // The dressing table must come first. It leaves its wall in misc, and the wardrobe
            // step reads that wall and also keeps away from the table.
            addDressingTable();
            addDressingRoomWardrobes();
        }
        void addDressingTable()//the position of the dressing table can be selected randomly as it's not supposed to be adjacent to frequently used walls
        {
            //choose the available wall
            misc = 0;//i is the running iterator
            for (int i = 0; i < doors.Length; i++)
            {
                // This finds the first door whose opposite wall has no door. i < 2 ? i + 2 : i - 2
                // pairs walls 0 with 2 and 1 with 3, so doors needs four entries.
                if (doors[i].active && !(i < 2 ? doors[i+2].active : doors[i-2].active))
                {
                    misc = i;
                    break;
                }
            }
            //place the dressing table on the available wall
            misc += (misc < 2 ? 2 : -2);//add or subtract so the doors to be checked are opposite
            //if no doors in the oppisite wall place the dressing table there
            if (!doors[misc].active)
            {
                float rotation = 0;
                Vector3 position = Vector3.Zero;
                switch (misc)
                {
                    case 0:
                    position = new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f);
                    rotation = MathHelper.Pi;
                    break;
                    case 1:
                    position = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, centre.Z);
                    rotation = MathHelper.PiOver2;
                    break;
                    case 2:
                    position = new Vector3(centre.X, centre.Y, centre.Z + dimensions.Z * 0.5f);
                    rotation = 0;
                    break;
                    case 3:
                    position = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z);
                    rotation = -MathHelper.PiOver2;
                    break;
                }
                roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.dresser, position, rotation, floor));
            }
        }
        void addDressingRoomWardrobes()
        {
            int wardrobeWidth = 300;
            int minDistFromDoor = 200;
            int minDistFromBedCentre = 400;

            // The dresser's wall (misc) gets no slots. At a width of 300, a 1200 wall holds 4.
            int wardrobesPerWallX = (int)(misc == 0 ? 0 : (dimensions.X / wardrobeWidth));
            int wardrobesPerWallZ = (int)(misc == 1 ? 0 : (dimensions.Z / wardrobeWidth));
            int wardrobesPerWallX2 = (int)(misc == 2 ? 0 : (dimensions.X / wardrobeWidth));
            int wardrobesPerWallZ2 = (int)(misc == 3 ? 0 : (dimensions.Z / wardrobeWidth));
            
            //get dresser position not to position any wardrobes there
            Vector3 dresserPosition = new Vector3();
            for (int i = 0; i < roomDecorModel.Count(); i++)
            {
                if (roomDecorModel[i].type == RoomDecorModel.Type.dresser)
                {
                    dresserPosition = roomDecorModel[i].position;
                }
            }

            //position wardrobes (for this fn there are either 2 or 4 available walls)
            int firstAvailableWallIndex = 0;
            for (int i = 0; i < doors.Length; i++)
            {
                if (doors[i].active)
                {
                    firstAvailableWallIndex = i;
                    break;
                }
            }
            // The wardrobes go on the pair of walls beside the first door. A door on wall 0 or 2
            // sends them to walls 1 and 3, otherwise to 0 and 2. With no active door the index
            // stays 0, so walls 1 and 3 are used.
            int firstWardrobeWall = (firstAvailableWallIndex == 0 || firstAvailableWallIndex == 2) ? 1 : 0;
            int wall = firstWardrobeWall;
            for (int i = 0; i < 2; i++)
            {
                // A wall with an active door is skipped entirely.
                if (!doors[wall].active)
                {
                    //position wardrobes
                    float startingAxisPosition = 0;
                    Vector3 wardrobePosition = Vector3.Zero;
                    switch (wall)
                    {
                        case 0:
                        if (door1Present[wall]) wardrobesPerWallX--;//leave some space for the door
                        startingAxisPosition = centre.X - dimensions.X * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                        wardrobePosition = new Vector3(startingAxisPosition, centre.Y, centre.Z - dimensions.Z * 0.5f);
                        for (int j = 0; j < wardrobesPerWallX; j++)
                        {
                            wardrobePosition.X = startingAxisPosition + j * wardrobeWidth;
                            //now check if the wardrobe is far away enough from any doors in the room
                            bool distFromDoorFine = true;
                            for (int k = 0; k < doorCentre.Length; k++)
                            {
                                if (Vector3.Distance(wardrobePosition, doorCentre[k]) < minDistFromDoor) distFromDoorFine = false;
                            }

                            // This uses the 400 limit against the dresser rather than a bed.
                            if (distFromDoorFine && Vector3.Distance(wardrobePosition, dresserPosition) > minDistFromBedCentre)
                            {
                                positionWardrobe(wardrobePosition, Game1.random.Next(0,3), MathHelper.Pi);
                            }
                            
                        }
                        break;

                        case 1:
                        if (door1Present[wall]) wardrobesPerWallZ--;
                        startingAxisPosition = centre.Z - dimensions.Z * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                        wardrobePosition = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, startingAxisPosition);
                        for (int j = 0; j < wardrobesPerWallZ; j++)
                        {
                            wardrobePosition.Z = startingAxisPosition + j * wardrobeWidth;
                            //now check if the wardrobe is far away enough from any doors in the room
                            bool distFromDoorFine = true;
                            for (int k = 0; k < doorCentre.Length; k++)
                            {
                                if (Vector3.Distance(wardrobePosition, doorCentre[k]) < minDistFromDoor) distFromDoorFine = false;
                            }
                            if (distFromDoorFine && Vector3.Distance(wardrobePosition, dresserPosition) > minDistFromBedCentre)
                            {
                                positionWardrobe(wardrobePosition, Game1.random.Next(0,3), MathHelper.PiOver2);
                            }
                        }
                        break;

                        case 2:
                        if (door1Present[wall]) wardrobesPerWallX2--;
                        startingAxisPosition = centre.X - dimensions.X * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                        wardrobePosition = new Vector3(startingAxisPosition, centre.Y, centre.Z + dimensions.Z * 0.5f);
                        for (int j = 0; j < wardrobesPerWallX2; j++)
                        {
                            wardrobePosition.X = startingAxisPosition + j * wardrobeWidth;
                            //now check if the wardrobe is far away enough from any doors in the room
                            bool distFromDoorFine = true;
                            for (int k = 0; k < doorCentre.Length; k++)
                            {
                                if (Vector3.Distance(wardrobePosition, doorCentre[k]) < minDistFromDoor) distFromDoorFine = false;
                            }
                            if (distFromDoorFine && Vector3.Distance(wardrobePosition, dresserPosition) > minDistFromBedCentre)
                            {
                                positionWardrobe(wardrobePosition, Game1.random.Next(0,3), 0);
                            }
                        }
                        break;
                        case 3:
                        if (door1Present[wall]) wardrobesPerWallZ2--;
                        startingAxisPosition = centre.Z - dimensions.Z * 0.5f + wardrobeWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                        wardrobePosition = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, startingAxisPosition);
                        for (int j = 0; j < wardrobesPerWallZ2; j++)
                        {
                            wardrobePosition.Z = startingAxisPosition + j * wardrobeWidth;
                            //now check if the wardrobe is far away enough from any doors in the room
                            bool distFromDoorFine = true;
                            for (int k = 0; k < doorCentre.Length; k++)
                            {
                                if (Vector3.Distance(wardrobePosition, doorCentre[k]) < minDistFromDoor) distFromDoorFine = false;
                            }
                            if (distFromDoorFine && Vector3.Distance(wardrobePosition, dresserPosition) > minDistFromBedCentre)
                            {
                                positionWardrobe(wardrobePosition, Game1.random.Next(0,3), -MathHelper.PiOver2);
                            }
                        }
                        break;
                    }
                }
                // Adding 2 moves to the wall opposite, so the two passes cover both walls of the
                // pair.
                wall += 2;
            }
        }
        void createOffice()
        {
            placeOfficeDesk();
            placeOfficeComfyChairs();
            placeOfficeBookShelfs();
        }
        void placeOfficeDesk()//always place a desk in all offices
        {
            // misc becomes the first wall with no active door. If every wall has one, it stays 0.
            // The chairs and bookcases that follow both read this value.
            misc = 0;//the wall without the door
            int i = 0;
            for(; i < doors.Length; i++)
            {
                if (!doors[i].active)
                {
                    misc = i;
                    break;
                }
            }
            // The desk is pulled 150 in from the wall, so its parts stay inside the room.
            float distanceFromWall = 150f;//the desk will be in the middle of the room but also will remain inside it with all it's protruding parts fitting into the room model
            float rotation = 0;
            Vector3 position = Vector3.Zero;
            switch (misc)//position the desk when there's no door
            {
                case 0:
                position = new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f + distanceFromWall);
                rotation = MathHelper.Pi;
                break;
                case 1:
                position = new Vector3(centre.X + dimensions.X * 0.5f - distanceFromWall, centre.Y, centre.Z);
                rotation = MathHelper.PiOver2;
                break;
                case 2:
                position = new Vector3(centre.X, centre.Y, centre.Z + dimensions.Z * 0.5f - distanceFromWall);
                rotation = 0;
                break;
                case 3:
                position = new Vector3(centre.X - dimensions.X * 0.5f + distanceFromWall, centre.Y, centre.Z);
                rotation = -MathHelper.PiOver2;
                break;
            }

            roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.officeDesk1, position, rotation, floor));
        }
        //single or double or no comfy chairs (enough space for easy placement in the other direction from the desk)
        void placeOfficeComfyChairs()
        {
            // misc now names the wall opposite the desk. The chairs sit in front of the desk, on
            // the side facing into the room.
            misc += (misc < 2 ? 2 : -2);//add or subtract so the walls to be filled with comfy chairs are opposite to the one that has the desk

            // This is the sideways offset from the centre line. The first chair takes +offset and
            // the second takes -offset, so the two flank the centre.
            int maxDistFromCentre = Game1.random.Next(50, 151);//the couch within 50 to 150 mm of the middle of the wall
            int couchHeight = 200;
            int minDistFromDoors = 200;
            int minDistFromCouch = 150;
            float rotation = 0;
            Vector3 position = Vector3.Zero;
            Vector3 deskCentre = Vector3.Zero;
            for (int i = 0; i < roomDecorModel.Count(); i++)//get the centre of the desk
            {
                if (roomDecorModel[i].type == RoomDecorModel.Type.officeDesk1)
                {
                    deskCentre = roomDecorModel[i].position;
                    break;
                }
            }
            for (int i = 0; i < 2; i++)//placing up to 2 comfy chairs leaving some distance between the placed couches and doors and also each other
            {
                switch (misc)
                {
                    case 0:
                    position =  new Vector3(centre.X + (i < 1 ? maxDistFromCentre : -maxDistFromCentre), centre.Y, 
                        deskCentre.Z - (couchHeight + Game1.random.Next(0,50)));
                    rotation = MathHelper.Pi;
                    // Next(-50, 1) / 100 gives -0.5..0 and Next(0, 51) / 100 gives 0..0.5. The two
                    // chairs turn in opposite directions.
                    rotation  += i == 0 ? Game1.random.Next(-50, 1) / 100f : Game1.random.Next(0, 51) / 100f;//couches look better if straight
                    break;
                    case 1:
                    position = new Vector3(deskCentre.X + (couchHeight + Game1.random.Next(0,50)), centre.Y, 
                        centre.Z + (i < 1 ? maxDistFromCentre : -maxDistFromCentre));
                    rotation = MathHelper.PiOver2;
                    rotation  += i == 0 ? Game1.random.Next(-50, 1) / 100f : Game1.random.Next(0, 51) / 100f;
                    break;
                    case 2:
                    position =  new Vector3(centre.X + (i < 1 ? maxDistFromCentre : -maxDistFromCentre), centre.Y, 
                        deskCentre.Z + (couchHeight + Game1.random.Next(0,50)));
                    rotation = 0;
                    rotation  += i > 0 ? Game1.random.Next(-50, 1) / 100f : Game1.random.Next(0, 51) / 100f;
                    break;
                    case 3:
                    position = new Vector3(deskCentre.X - (couchHeight + Game1.random.Next(0,50)), centre.Y, 
                        centre.Z + (i < 1 ? maxDistFromCentre : -maxDistFromCentre));
                    rotation = -MathHelper.PiOver2;
                    rotation += i > 0 ? Game1.random.Next(-50, 1) / 100f : Game1.random.Next(0, 51) / 100f;
                    break;
                }

                //now if the position is fine add couches to the room
                bool uniquePosition = true;
                //compare to existing doors
                for (int j = 0; j < doorCentre.Length; j++)
                {
                    // A chair within 200 of any door centre is dropped.
                    if (Vector3.Distance(position, doorCentre[j]) < minDistFromDoors)
                    {
                        uniquePosition = false;
                        break;
                    }
                }
                //compare to previous comfy chairs
                for (int j = 0; j < roomDecorModel.Count(); j++)
                {
                    // Any sofaSingle1 already in the list counts, so the second chair is dropped
                    // if it lands within 150 of the first.
                    if (roomDecorModel[j].type == RoomDecorModel.Type.sofaSingle1)
                    {
                        if (Vector3.Distance(position, roomDecorModel[j].position) < minDistFromCouch)
                        {
                            uniquePosition = false;
                            break;
                        }
                    }
                }
                if (uniquePosition)
                {
                    roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.sofaSingle1, position, rotation, floor));
                }
            }
        }
        void placeOfficeBookShelfs()//placed on the remaining wall (no door)
        {
            int bookcaseWidth = 250;
            int minDistFromDoor = 200;
            int minDistFromDeskCentre = 400;

            // There is no zero for an occupied wall here. Instead, slots within 400 of the desk
            // are skipped, for example 1000 / 250 = 4 slots.
            int bookCasesPerWallX = (int)((dimensions.X / bookcaseWidth));
            int bookCasesPerWallZ = (int)((dimensions.Z / bookcaseWidth));
            int bookCasesPerWallX2 = (int)((dimensions.X / bookcaseWidth));
            int bookCasesPerWallZ2 = (int)((dimensions.Z / bookcaseWidth));

            //get desk position to fill the other walls around the desk
            Vector3 deskPosition = new Vector3();
            for (int i = 0; i < roomDecorModel.Count(); i++)
            {
                if (roomDecorModel[i].type == RoomDecorModel.Type.officeDesk1)
                {
                    deskPosition = roomDecorModel[i].position;
                }
            }

            //get the 2 walls without doors
            int index = misc + (misc < 2 ? 2 : -2);//add or subtract so the walls to be filled with comfy chairs are opposite to the one that has the desk
            // The bookcases go on the first doorless wall that is not the desk wall. If there is
            // none, misc keeps the chair wall.
            for(int i = 0; i < doors.Length; i++)
            {
                if (!doors[i].active && i != index)
                {
                    misc = i;
                    break;
                }
            }
            float startingAxisPosition = 0;//which axis is centre of the wall
            Vector3 bookCasePosition = Vector3.Zero;
            switch (misc)
            {
                case 0:
                // A door takes away one slot, as it does for the wardrobes.
                if (door1Present[0]) bookCasesPerWallX--;//leave some space for the door
                startingAxisPosition = centre.X - dimensions.X * 0.5f + bookcaseWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                bookCasePosition = new Vector3(startingAxisPosition, centre.Y, centre.Z - dimensions.Z * 0.5f);
                for (int i = 0; i < bookCasesPerWallX; i++)
                {
                    bookCasePosition.X = startingAxisPosition + i * bookcaseWidth;
                    //now check if the wardrobe is far away enough from any doors in the room
                    bool distFromDoorFine = true;
                    for (int j = 0; j < doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(bookCasePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                    }
                    if (distFromDoorFine && Vector3.Distance(bookCasePosition, deskPosition) > minDistFromDeskCentre)
                    {
                        selectAndPositionBookcase(bookCasePosition, MathHelper.Pi);
                    }
                }
                break;

                case 1:
                if (door1Present[1]) bookCasesPerWallZ--;
                startingAxisPosition = centre.Z - dimensions.Z * 0.5f + bookcaseWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                bookCasePosition = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, startingAxisPosition);
                for (int i = 0; i < bookCasesPerWallZ; i++)
                {
                    bookCasePosition.Z = startingAxisPosition + i * bookcaseWidth;
                    //now check if the wardrobe is far away enough from any doors in the room
                    bool distFromDoorFine = true;
                    for (int j = 0; j < doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(bookCasePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                    }
                    if (distFromDoorFine && Vector3.Distance(bookCasePosition, deskPosition) > minDistFromDeskCentre)
                    {
                        selectAndPositionBookcase(bookCasePosition, MathHelper.PiOver2);
                    }
                }
                break;

                case 2:
                if (door1Present[2]) bookCasesPerWallX2--;
                startingAxisPosition = centre.X - dimensions.X * 0.5f + bookcaseWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                bookCasePosition = new Vector3(startingAxisPosition, centre.Y, centre.Z + dimensions.Z * 0.5f);
                for (int i = 0; i < bookCasesPerWallX2; i++)
                {
                    bookCasePosition.X = startingAxisPosition + i * bookcaseWidth;
                    //now check if the wardrobe is far away enough from any doors in the room
                    bool distFromDoorFine = true;
                    for (int j = 0; j < doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(bookCasePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                    }
                    if (distFromDoorFine && Vector3.Distance(bookCasePosition, deskPosition) > minDistFromDeskCentre)
                    {
                        selectAndPositionBookcase(bookCasePosition, 0);
                    }
                }
                break;

                case 3:
                if (door1Present[3]) bookCasesPerWallZ2--;
                startingAxisPosition = centre.Z - dimensions.Z * 0.5f + bookcaseWidth / 2f;//select halfway through each wardrobe so they're actually next to each other and fill their full space
                bookCasePosition = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, startingAxisPosition);
                for (int i = 0; i < bookCasesPerWallZ2; i++)
                {
                    bookCasePosition.Z = startingAxisPosition + i * bookcaseWidth;
                    //now check if the wardrobe is far away enough from any doors in the room
                    bool distFromDoorFine = true;
                    for (int j = 0; j < doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(bookCasePosition, doorCentre[j]) < minDistFromDoor) distFromDoorFine = false;
                    }
                    if (distFromDoorFine && Vector3.Distance(bookCasePosition, deskPosition) > minDistFromDeskCentre)
                    {
                        selectAndPositionBookcase(bookCasePosition, -MathHelper.PiOver2);
                    }
                }
                break;
            }
        }
        void selectAndPositionBookcase(Vector3 position, float rotation)
        {
            // Random.Next(0, 1) always returns 0, so every slot that passes the checks gets a
            // bookcase.
            int rng = Game1.random.Next(0,1);//a bookshelf is in this case the only model used in the office
            if (rng != 0) return;
            roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bookCase1, position, rotation, floor));
        }
        void decorateHallway()
        {

        }
        void createLivingRoom()
        {

        }
        void createKitchen()
        {

        }
        void createDiningRoom()
        {

        }

        public void positionKey(Key key)
        {
            // The decor models are offered the key in this order, and the first one whose
            // positionKey returns true keeps it.
            int[] order = new int[roomDecorModel.Count()];
            Game1.shuffleArray(ref order);
            for (int i = 0; i < order.Length; i++)
            {
                if (roomDecorModel[order[i]].positionKey(key)) return;
            }
            //if did not return at the end then position the key anywhere //eg lying on the floor, near a wall
            key.state = Key.State.hiddenInSight;
            // The fallback puts the key at the room centre, 149 below centre.Y, and in plain
            // sight.
            key.position = new Vector3(centre.X, centre.Y - 150f + 1, centre.Z);
            // Next(-317, 318) / 100 gives -3.17..3.17, which is about -pi..pi.
            key.rotation.Y = Game1.random.Next(-317, 318) / 100f;// rand between -pi & pi
            return;
        }
        
        public void update(GameTime gt)
        {
            // Only walls 0 and 1 are updated here. A second door is updated only when the first
            // one on that wall is present.
            if (door1Present[0])
            {
                doors[0].update(gt);
                if(door2Present[0]) doors2[0].update(gt);
            }
            if (door1Present[1])
            {
                doors[1].update(gt);
                if (door2Present[1]) doors2[1].update(gt);
            }
        }
        /// <summary>
        /// surfacePrimitives[index] is a triangle count, so vertexData must hold at least three
        /// times that many vertices.
        /// </summary>
        public void drawInstance(Texture2D tex, VertexPositionNormalTexture[] vertexData, int index)
        {
            effect.TextureEnabled = true;
            effect.Texture = tex;

            effect.View = Game1.gameplay.camera.view;

            effect.Projection = Game1.gameplay.camera.projection;

            // The world matrix is the identity, so the vertices must already be in world space.
            effect.World = Matrix.Identity;

            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList, vertexData, 0, surfacePrimitives[index]);
            }
        }
        void drawDoorFrame(VertexPositionNormalTexture[] vertexData)
        {
            effect.TextureEnabled = true;
            // doorFrameIndex chooses which frame texture is used for every door frame in the room.
            effect.Texture = doorFrames[doorFrameIndex];
            effect.View = Game1.gameplay.camera.view;
            effect.Projection = Game1.gameplay.camera.projection;
            effect.World = Matrix.Identity;

            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList, vertexData, 0, (vertexData.Length / 3));
            }
        }
    }
}

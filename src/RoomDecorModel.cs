/*
 * Places, draws and makes searchable the furniture and fixtures of a house, one instance per
 * placed object. Models and textures live in static fields filled once by loadContent, which must
 * run before any typed instance is built, because setUp reads those statics and the effects cloned
 * from Game1.effect. At construction each instance picks its model and texture, shifts its
 * position, builds a world matrix, stamps its footprint into the house's fine and coarse collision
 * grids, and derives a world-space bounding box and sphere. After that, positionKey may hide a Key
 * in or on the object, the draw methods render it when a ray or frustum touches its sphere, and
 * searchComplete hands over a held key or, now and then, reports a collectable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    /// <summary>
    /// Each instance is one placed object, but its Model is a shared static, so every instance of
    /// the same type draws through the same effect objects and must push its own shader values just
    /// before drawing.
    /// </summary>
    public class RoomDecorModel
    {
        /// <summary>
        /// Chooses the model, texture, footprint and key rule in setUp and positionKey. Kitchen
        /// cabinet, fridge, cooker, console table, coffee table, fireplace and shelf unit get no
        /// model and are never drawn; they only collide and, except the coffee table, can be
        /// searched. Generic is assigned by the dimensions-only constructor.
        /// </summary>
        public enum Type
        {
            stairsAndRails,
            pillars,
            arch,
            toilet,
            bath,
            shower,
            bathSink,
            bed1,
            bed2,
            bed3,
            bedCabinet1,
            bedCabinet2,
            bedCabinet3,
            bedWardrobe1,
            bedWardrobe2,
            bedWardrobe3,
            dresser,
            officeDesk1,
            bookCase1,
            sofaSingle1,
            sofaDouble1,
            kitchenSink,
            kitchenCabinet,
            fridge,
            cooker,
            consoleTable,
            coffeeTable,
            fireplace,
            shelfUnit,
            generic
        }
        /// <summary>
        /// Set by setUp or by the generic constructor; positionKey switches on it to decide where a
        /// key may go.
        /// </summary>
        public Type type;

        /// <summary>
        /// Asset statics shared by all instances. They stay null until loadContent has run the
        /// matching load helper.
        /// </summary>
        private static Model stairsAndRails;
        private static Model pillars;
        private static Model arch;
        /// <summary>
        /// Shared by the stairs, pillars and arch cases.
        /// </summary>
        private static Texture2D mainHallTex;

        private static Model toilet;
        private static Model bath;
        private static Model shower;
        private static Model bathSink;
        /// <summary>
        /// Also used by the dresser and the kitchen sink, not only by bathroom pieces.
        /// </summary>
        private static Texture2D bathroomTex;

        private static Model bed1;
        private static Model bed2;
        private static Model bed3;
        private static Model bedCabinet1;
        private static Model bedCabinet2;
        private static Model bedCabinet3;
        private static Model bedWardrobe1;
        private static Model bedWardrobe2;
        private static Model bedWardrobe3;
        /// <summary>
        /// Holds two textures; every bedroom case picks one at random, so two beds of the same type
        /// can still differ in look.
        /// </summary>
        private static Texture2D[] bedLayouts;

        private static Model dresser;

        private static Model officeDesk1;
        private static Model bookShelf1;
        /// <summary>
        /// Also used by the bookcase and both sofas.
        /// </summary>
        private static Texture2D officeTex1;

        private static Model sofaSingle1;
        private static Model sofaDouble1;

        private static Model kitchenSink;

        /// <summary>
        /// Left null for the types with no model; it is only read when shouldDraw is true.
        /// </summary>
        private Model model;
        /// <summary>
        /// World-space box, since createBoundingBox transforms the local corners by world before
        /// storing them.
        /// </summary>
        private BoundingBox boundingBox;
        /// <summary>
        /// Built from boundingBox once setUp's switch has run. It is used for culling in both draw
        /// methods, as the hiding point for a key inside the object and as the spot where a
        /// collectable is reported.
        /// </summary>
        public BoundingSphere boundingSphere;
        private Texture2D tex;
        public Vector3 position;
        /// <summary>
        /// Set per type in setUp; in the generic constructor it sizes both the footprint and the
        /// box.
        /// </summary>
        private Vector3 dimensions;
        private float rotationY;
        /// <summary>
        /// Storey index. Each storey is 300 units tall, so floor 2 gives a base height of 600.
        /// </summary>
        private int floor;
        /// <summary>
        /// Rotation about Y first, then translation, so local offsets turn with the object before
        /// being moved into place.
        /// </summary>
        private Matrix world;
        /// <summary>
        /// False for the model-less types; it guards every access to model.
        /// </summary>
        private bool shouldDraw;

        /// <summary>
        /// Compared with Random.Next(1, 101) using &lt;, so a value of 50 lets 1 to 49 through: a
        /// 49 in 100 chance that a key goes inside rather than on top.
        /// </summary>
        private static int keyInsidePercentChance = 50;

        /// <summary>
        /// Loads through loadModel so every mesh part gets its own cloned effect; the texture is
        /// loaded plainly.
        /// </summary>
        private static void loadMainHall(ContentManager Content)
        {
            stairsAndRails = loadModel(Content, "Models/stairsAndRails");
            pillars = loadModel(Content, "Models/pillars");
            arch = loadModel(Content, "Models/arch");
            mainHallTex = Content.Load<Texture2D>("Models/mainHallTex");
        }
        
        private static void loadLights(ContentManager Content)
        { }

        private static void loadBathroom(ContentManager Content)
        {
            toilet = loadModel(Content, "Models/toilet");
            shower = loadModel(Content, "Models/shower");
            bath = loadModel(Content, "Models/bath");
            bathSink = loadModel(Content, "Models/bathroomSink");
            bathroomTex = Content.Load<Texture2D>("Models/bathRoomTex");
        }

        /// <summary>
        /// Besides the beds, loads the layout textures and the bedside cabinets and wardrobes.
        /// </summary>
        private static void loadBedroom(ContentManager Content)
        {
            bed1 = loadModel(Content, "Models/bed1");
            bed2 = loadModel(Content, "Models/bed2");
            bed3 = loadModel(Content, "Models/bed3");

            // The array length decides how many layout textures exist; with 2, the loop loads
            // "Models/bedTexLayout1" and "Models/bedTexLayout2".
            bedLayouts = new Texture2D[2];
            for (int r = 0; r < bedLayouts.Length; r++)
                bedLayouts[r] = Content.Load<Texture2D>("Models/bedTexLayout" + (r + 1));

            bedCabinet1 = loadModel(Content, "Models/bedSideCabinet1");
            bedCabinet2 = loadModel(Content, "Models/bedSideCabinet2");
            bedCabinet3 = loadModel(Content, "Models/bedSideCabinet3");

            bedWardrobe1 = loadModel(Content, "Models/bedroomWardrobe1");
            bedWardrobe2 = loadModel(Content, "Models/bedroomWardrobe2");
            bedWardrobe3 = loadModel(Content, "Models/bedroomWardrobe3");
        }

        private static void loadDressingRoom(ContentManager Content)
        {
            dresser = loadModel(Content, "Models/dresser");
        }

        private static void loadOffice(ContentManager Content)
        {
            officeDesk1 = loadModel(Content, "Models/officeDesk1");
            bookShelf1 = loadModel(Content, "Models/bookShelf");
            officeTex1 = Content.Load<Texture2D>("Models/officeTex1");
        }

        private static void loadLivingRoom(ContentManager Content)
        {
            sofaSingle1 = loadModel(Content, "Models/sofaSingle1");
            sofaDouble1 = loadModel(Content, "Models/sofaDouble1");
        }

        private static void loadKitchen(ContentManager Content)
        {
            kitchenSink = loadModel(Content, "Models/kitchenSink");
        }

        private static void loadFurniture(ContentManager Content)
        { }
        private static void loadMisc(ContentManager Content)
        { }

        public Matrix getWorld { get { return world; } }

        /// <summary>
        /// Fills every static asset. Game1.effect must already exist because loadModel clones it,
        /// and this must finish before any typed constructor runs.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            loadMainHall(Content);
            loadLights(Content);
            loadBathroom(Content);
            loadBedroom(Content);
            loadDressingRoom(Content);
            loadOffice(Content);
            loadLivingRoom(Content);
            loadKitchen(Content);
            loadFurniture(Content);
            loadMisc(Content);
        }

        /// <summary>
        /// Loads a model and gives each mesh part a fresh clone of Game1.effect, so setting
        /// parameters on one model's effects does not touch another model. Instances sharing this
        /// model still share these clones.
        /// </summary>
        private static Model loadModel(ContentManager Content, string assetName)
        {
            Model model = Content.Load<Model>(assetName);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    part.Effect = Game1.effect.Clone();
                }
            }
            return model;
        }

        /// <summary>
        /// floor is stored first because setUp reads it for the height and for the grid layer it
        /// writes to.
        /// </summary>
        public RoomDecorModel(Type type, Vector3 Position, float rotationY, int Floor)
        {
            floor = Floor;
            setUp(type, Position, rotationY);
            // Resets the twelve overlay vertices that drawCollisionBox fills.
            for (int c = 0; c < collisionBoxVertices.Length; c++)
            {
                collisionBoxVertices[c] = new VertexPositionColor();
            }
        }

        /// <summary>
        /// searchable is set by setUpSearchable, hasBeenSearched by setUpSearchable and
        /// searchComplete, holdsKey and keyHeld by hideKeyInsideObject.
        /// </summary>
        public bool searchable;
        public bool hasBeenSearched;
        public bool holdsKey;
        public Key keyHeld;

        //generic
        public RoomDecorModel(Vector3 Position, Vector3 Dimensions, float RotationY, int Floor)
        {
            // Builds an invisible box blocker of any size, centred on Position. It has no model,
            // is never drawn and is not searchable, but it still marks the collision grids and
            // gets a bounding box.
            floor = Floor;
            type = Type.generic;
            position = Position;
            rotationY = RotationY;
            searchable = false;
            shouldDraw = false;
            dimensions = Dimensions;
            // Only the floor index decides the height; the Y passed in is discarded.
            position.Y = floor * 300;
            world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
            // The footprint is centred on the origin. For dimensions (100, 200, 50) it starts at
            // (-50, -25) and spans (100, 50); the int casts truncate, so a width of 75 starts at
            // -37.
            modifyCollisionGrid(new Point(-(int)(dimensions.X * 0.5f), -(int)(dimensions.Z * 0.5f)),
                                new Point((int)dimensions.X, (int)dimensions.Z));
            // Built after world is set, because createBoundingBox transforms its corners by world.
            // It rises from the floor to dimensions.Y.
            createBoundingBox(new Vector3(-(dimensions.X * 0.5f), 0.0f, -(dimensions.Z * 0.5f)),
                              new Vector3(dimensions.X * 0.5f, dimensions.Y, dimensions.Z * 0.5f));
            for (int c = 0; c < collisionBoxVertices.Length; c++)
            {
                collisionBoxVertices[c] = new VertexPositionColor();
            }
        }

        /// <summary>
        /// Sets up a typed object. The order in every case is: position shift, height, world,
        /// collision footprint, bounding box, then search icon, since each step reads what the one
        /// before it produced. Grid cells are only ever set here, so calling it again adds a
        /// footprint without removing the earlier one.
        /// </summary>
        public void setUp(Type modelType, Vector3 Position, float RotationY)
        {
            type = modelType;
            position = Position;
            rotationY = RotationY;
            // Cleared first; only cases that call setUpSearchable turn it back on.
            searchable = false;
            // Defaults to drawable; the model-less cases clear this in their own branch.
            shouldDraw = true;
            switch (modelType)
            {
                case Type.stairsAndRails:
                    model = stairsAndRails;
                    tex = mainHallTex;
                    // The stairs model sits 10 units above the floor base.
                    position.Y = floor * 300 + 10.0f;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // Rails and back strip on this floor, then rails, landing strips and long side
                    // walls on the floor above, written through the overload that takes an
                    // explicit floor.
                    modifyCollisionGrid(new Point(150, 50), new Point(50, 250));
                    modifyCollisionGrid(new Point(-200, 50), new Point(50, 250));
                    modifyCollisionGrid(new Point(-150, 275), new Point(300, 25));
                    modifyCollisionGrid(new Point(150, 50), new Point(50, 250), floor + 1);
                    modifyCollisionGrid(new Point(-200, 50), new Point(50, 250), floor + 1);
                    modifyCollisionGrid(new Point(-475, 275), new Point(325, 25), floor + 1);
                    modifyCollisionGrid(new Point(150, 275), new Point(325, 25), floor + 1);
                    // The box reaches from -1500 to 500 in local Z so it covers the whole run up
                    // to the floor above.
                    createBoundingBox(new Vector3(-500, 0, -1500), new Vector3(500, 425, 500));
                    modifyCollisionGrid(new Point(-475, -1500), new Point(50, 1800), floor + 1);
                    modifyCollisionGrid(new Point(425, -1500), new Point(50, 1800), floor + 1);
                    break;
                case Type.pillars:
                    model = pillars;
                    tex = mainHallTex;
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // Seven 50 by 50 blocks whose start X steps by 300 from -900 to 900, all
                    // written to floor 0 whatever the field floor holds.
                    modifyCollisionGrid(new Point(900, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(600, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(300, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(-25, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(-300, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(-600, -25), new Point(50, 50), 0);
                    modifyCollisionGrid(new Point(-900, -25), new Point(50, 50), 0);
                    createBoundingBox(new Vector3(-1050, 0, -20), new Vector3(1050, 300, 20));
                    break;
                case Type.arch:
                    model = arch;
                    tex = mainHallTex;
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // The arch only gets a bounding box; it adds nothing to the collision grids.
                    createBoundingBox(new Vector3(-35, 0, -180), new Vector3(35, 400, 180));
                    break;
                case Type.bath:
                    model = bath;
                    tex = bathroomTex;
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // The footprint lies wholly behind the origin in local Z (-125 to 0), matching
                    // the box, which also ends at Z 0.
                    modifyCollisionGrid(new Point(-100, -125), new Point(200, 125));
                    createBoundingBox(new Vector3(-130, 0, -120), new Vector3(130, 100, 0));
                    break;
                case Type.toilet:
                    model = toilet;
                    tex = bathroomTex;
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-25, -75), new Point(50, 75));
                    createBoundingBox(new Vector3(-25, 0, -75), new Vector3(25, 100, 0));
                    break;
                case Type.shower:
                    model = shower;
                    tex = bathroomTex;
                    // Pushes the shower 1 unit along its rotated back direction. Y is overwritten
                    // next, so only the X and Z shift remains.
                    position += Vector3.Transform(new Vector3(0, 0, -1), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    createBoundingBox(new Vector3(0, 0, -90), new Vector3(90, 200, 0));
                    break;
                case Type.bathSink:
                    model = bathSink;
                    tex = bathroomTex;
                    // Moves the sink 10 units back before the height is set.
                    position += Vector3.Transform(new Vector3(0, 0, -10), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 50));
                    createBoundingBox(new Vector3(-55, 0, -65), new Vector3(55, 130, 0));
                    // The icon offset is in the sink's own frame and is measured from the centre
                    // of its box.
                    setUpSearchable(new Vector3(0, 0, -20.0f));
                    break;

                case Type.bed1:
                    model = bed1;
                    // Random.Next(0, Length) excludes the upper bound, so with two layouts it
                    // yields 0 or 1.
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(100.0f, 100.0f, 250.0f);
                    // Moves the bed back by half its 250 length, 125 units, along its facing. At
                    // rotationY = 0 that subtracts 125 from Z; at pi/2 the same vector becomes
                    // (-125, 0, 0).
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.5f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // Uses the Bed variant, which marks a coarse cell only when more than 4 of its
                    // 16 fine cells are blocked, so a bed's edge barely reaching into a coarse
                    // cell does not block it.
                    modifyCollisionGridBed(new Point(-75, -100), new Point(150, 200));
                    createBoundingBox(new Vector3(-85f, 0, -110f), new Vector3(85, 100, 110));
                    break;
                case Type.bed2:
                    model = bed2;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(100.0f, 100.0f, 250.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.5f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGridBed(new Point(-75, -100), new Point(150, 200));
                    createBoundingBox(new Vector3(-85f, 0, -110f), new Vector3(85, 100, 110));
                    break;
                case Type.bed3:
                    model = bed3;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(100.0f, 100.0f, 250.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.5f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGridBed(new Point(-75, -100), new Point(150, 200));
                    // Same as bed2 except the box is 10 units wider on each side (plus or minus
                    // 95).
                    createBoundingBox(new Vector3(-95f, 0, -110f), new Vector3(95, 100, 110));
                    break;
                case Type.bedCabinet1:
                    model = bedCabinet1;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(50.0f, 50.0f, 50.0f);
                    // A quarter of the 50 depth, so the cabinet moves back 12.5 units.
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.25f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-25, -25), new Point(50, 50));
                    createBoundingBox(new Vector3(-30f, 0, -40f), new Vector3(30, 65, 0));
                    // Lifts the icon 20 units and brings it 15 units toward the front of the box
                    // centre.
                    setUpSearchable(new Vector3(0, 20.0f, -15.0f));
                    break;
                case Type.bedCabinet2:
                    model = bedCabinet2;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(50.0f, 50.0f, 50.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.25f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-25, -25), new Point(50, 50));
                    createBoundingBox(new Vector3(-30f, 0, -40f), new Vector3(30, 65, 0));
                    setUpSearchable(new Vector3(0, 20.0f, -15.0f));
                    break;
                case Type.bedCabinet3:
                    model = bedCabinet3;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(50.0f, 50.0f, 50.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.25f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-25, -25), new Point(50, 50));
                    createBoundingBox(new Vector3(-30f, 0, -40f), new Vector3(30, 65, 0));
                    setUpSearchable(new Vector3(0, 20.0f, -15.0f));
                    break;
                case Type.bedWardrobe1:
                    model = bedWardrobe1;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(150.0f, 75.0f, 200.0f);
                    // A tenth of the 200 depth, so the wardrobe moves back 20 units.
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.1f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-75, -75), new Point(150, 75));
                    createBoundingBox(new Vector3(-85f, 0, -70f), new Vector3(85, 210, 0));
                    setUpSearchable(new Vector3(0, 35.0f, -30f));
                    break;
                case Type.bedWardrobe2:
                    model = bedWardrobe2;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(200.0f, 75.0f, 200.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.1f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-100, -75), new Point(200, 75));
                    createBoundingBox(new Vector3(-110f, 0, -70f), new Vector3(110, 200, 0));
                    setUpSearchable(new Vector3(0, 10.0f, -30f));
                    break;
                case Type.bedWardrobe3:
                    model = bedWardrobe3;
                    tex = bedLayouts[Game1.random.Next(0, bedLayouts.Length)];
                    dimensions = new Vector3(100.0f, 75.0f, 200.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.1f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -75), new Point(100, 75));
                    createBoundingBox(new Vector3(-55f, 0, -65f), new Vector3(55, 210, 0));
                    setUpSearchable(new Vector3(0, 10.0f, -30f));
                    break;
                case Type.dresser:
                    model = dresser;
                    // The dresser is textured with the bathroom texture.
                    tex = bathroomTex;
                    dimensions = new Vector3(100.0f, 180.0f, 200.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.1f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-75, -100), new Point(150, 100));
                    createBoundingBox(new Vector3(-75f, 0, -100f), new Vector3(75, 180, 0));
                    // Random.Next(0, 2) gives 0 or 1, putting the icon at local X -53 or 51, on
                    // one side or the other, and 30 units below the box centre.
                    setUpSearchable(new Vector3((Game1.random.Next(0, 2) == 0) ? -53.0f : 51.0f, -30.0f, -35.0f));
                    break;
                case Type.officeDesk1:
                    model = officeDesk1;
                    tex = officeTex1;
                    dimensions = new Vector3(100.0f, 180.0f, 200.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // This footprint runs from local Z 0 to 125, in front of the position rather
                    // than behind it, and the desk is not shifted back.
                    modifyCollisionGridBed(new Point(-75, 0), new Point(150, 125));
                    createBoundingBox(new Vector3(-81.5f, 0.0f, 0.0f), new Vector3(81.5f, 100.0f, 125));
                    break;
                case Type.sofaSingle1:
                    model = sofaSingle1;
                    tex = officeTex1;
                    dimensions = new Vector3(100.0f, 180.0f, 200.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    // With start -38 and span 75 the samples fall at -26, -1 and 24 on each axis,
                    // three by three.
                    modifyCollisionGridBed(new Point(-38, -38), new Point(75, 75));
                    createBoundingBox(new Vector3(-37.5f, 0.0f, -37.5f), new Vector3(37.5f, 65.0f, 37.5f));
                    break;
                case Type.sofaDouble1:
                    model = sofaDouble1;
                    tex = officeTex1;
                    dimensions = new Vector3(100.0f, 180.0f, 200.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGridBed(new Point(-75, -38), new Point(150, 75));
                    createBoundingBox(new Vector3(-75.0f, 0.0f, -37.5f), new Vector3(75.0f, 65.0f, 37.5f));
                    break;
                // Placed with the bookShelf1 model.
                case Type.bookCase1:
                    model = bookShelf1;
                    tex = officeTex1;
                    dimensions = new Vector3(100.0f, 75.0f, 200.0f);
                    position += Vector3.Transform(new Vector3(0, 0, -(dimensions.Z * 0.1f)), Matrix.CreateRotationY(rotationY));
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(RotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-75, -75), new Point(150, 75));
                    createBoundingBox(new Vector3(-55f, 0, -65f), new Vector3(55, 210, 0));
                    setUpSearchable(new Vector3(0, -35.0f, -30.0f));
                    break;
                case Type.kitchenSink:
                    model = kitchenSink;
                    tex = bathroomTex;
                    dimensions = new Vector3(100.0f, 90.0f, 50.0f);
                    position.Y = floor * 300;
                    // Uses the field rotationY rather than the parameter; both hold the same value
                    // because the field was assigned at the top of setUp.
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 50));
                    createBoundingBox(new Vector3(-50, 0, -50), new Vector3(50, 90, 0));
                    setUpSearchable(new Vector3(3, 14, -30));
                    break;
                case Type.kitchenCabinet:
                    // No model is assigned, so clearing shouldDraw keeps the mesh loop after the
                    // switch and both draw methods away from the null model.
                    shouldDraw = false;
                    dimensions = new Vector3(100.0f, 90.0f, 50.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 50));
                    createBoundingBox(new Vector3(-50, 0, -50), new Vector3(50, 90, 0));
                    setUpSearchable(new Vector3(0, 14, -30));
                    break;
                case Type.fridge:
                    shouldDraw = false;
                    dimensions = new Vector3(100.0f, 180.0f, 50.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 50));
                    createBoundingBox(new Vector3(-50, 0, -50), new Vector3(50, 180, 0));
                    setUpSearchable(new Vector3(0, 5, -35));
                    break;
                case Type.cooker:
                    shouldDraw = false;
                    dimensions = new Vector3(100.0f, 80.0f, 50.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 50));
                    createBoundingBox(new Vector3(-50, 0, -50), new Vector3(50, 80, 0));
                    setUpSearchable(new Vector3(0, 14, -30));
                    break;
                case Type.consoleTable:
                    shouldDraw = false;
                    dimensions = new Vector3(150.0f, 110.0f, 87.5f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    // The footprint spans local Z -81 to 7; the box is slightly shallower, -81.25
                    // to -6.25.
                    modifyCollisionGrid(new Point(-75, -81), new Point(150, 88));
                    createBoundingBox(new Vector3(-75, 0, -81.25f), new Vector3(75, 110, -6.25f));
                    setUpSearchable(new Vector3(0, 40, -40));
                    break;
                case Type.fireplace:
                    shouldDraw = false;
                    dimensions = new Vector3(200.0f, 300.0f, 50.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-100, -50), new Point(200, 50));
                    createBoundingBox(new Vector3(-100, 0, -50), new Vector3(100, 300, 0));
                    // The box centre is 150 up, so an offset of -80 places the icon 70 units above
                    // the floor.
                    setUpSearchable(new Vector3(0, -80, -20));
                    break;
                case Type.shelfUnit:
                    shouldDraw = false;
                    dimensions = new Vector3(100.0f, 200.0f, 50.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    // Uses the coverage overload with 0.18: 16 times 0.18 is 2.88, so 3 or more
                    // blocked fine cells mark the coarse cell.
                    modifyCollisionGrid(new Point(-50, -25), new Point(100, 50), 0.18f);
                    createBoundingBox(new Vector3(-50, 0, -25), new Vector3(50, 200, 25));
                    setUpSearchable(new Vector3(0, 0, -20));
                    break;
                case Type.coffeeTable:
                    shouldDraw = false;
                    dimensions = new Vector3(100.0f, 50.0f, 100.0f);
                    position.Y = floor * 300;
                    world = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(position);
                    modifyCollisionGrid(new Point(-50, -50), new Point(100, 100));
                    // No search icon is set up; keys are only ever placed on top of this table.
                    createBoundingBox(new Vector3(-50, 0, -50), new Vector3(50, 50, 50));
                    break;

            }
            // Computed after the switch from the world-space box. hideKeyInsideObject and the draw
            // culling read it, so positionKey and the draw methods must be called after setUp.
            boundingSphere = BoundingSphere.CreateFromBoundingBox(boundingBox);

            // Only drawable types get here with a model, and their effects are primed with this
            // instance's texture.
            if (shouldDraw)
            {
                for (int p = 0; p < model.Meshes.Count(); p++)
                {
                    for (int q = 0; q < model.Meshes[p].Effects.Count(); q++)
                    {
                        // Every instance of a type shares the same effects, so xTexture is set
                        // again in both draw methods. Without that, a randomly chosen bed layout
                        // would be overwritten by the last instance set up.
                        model.Meshes[p].Effects[q].Parameters["xTexture"].SetValue(tex);
                        // Gives each effect the torch light texture.
                        model.Meshes[p].Effects[q].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the key in or on this object and returns true, or returns false with the key
        /// untouched for stairs, pillars, arch, beds, cooker, fireplace and generic. Visible spots
        /// are local offsets turned by rotationY and added to position, which is not the box
        /// centre.
        /// </summary>
        public bool positionKey(Key key)
        {
            switch (type)
            {
                //KITCHEN
                case Type.fridge:
                    hideKeyInsideObject(key);
                    return true;
                case Type.kitchenCabinet:
                    hideKeyInsideObject(key);
                    return true;
                case Type.kitchenSink:
                    hideKeyInsideObject(key);
                    return true;

                //LIVING
                case Type.coffeeTable:
                    // Ignores the table's own rotation: a random angle of -3.14 to 3.14 radians
                    // and a distance of 25 to 40 put the key on a ring, at height 50.5, just above
                    // the 50-high top.
                    key.position = position + Vector3.Transform(new Vector3(0, 50.5f, Game1.random.Next(25, 41)),
                        Matrix.CreateRotationY(Game1.random.Next(-314, 315) / 100.0f));
                    // The upper bound is exclusive, so the spin ranges from -3.17 to 3.17 radians.
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;

                case Type.shelfUnit:
                    hideKeyInsideObject(key);
                    return true;

                case Type.consoleTable:
                    // Same 49 in 100 draw as in every other split case; otherwise the key lies on
                    // the tabletop.
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        // X from -62 to 62, Y 110, the top of the box, and Z from -75 to -50 in
                        // the table's frame.
                        key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-62, 63), 110, Game1.random.Next(-75, -49)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;

                case Type.bookCase1:
                    hideKeyInsideObject(key);
                    return true;

                case Type.officeDesk1:
                    // Desk-top height 77.5, with X from 5 to 62 and Z from 13 to 50, on the side
                    // where the desk's footprint lies.
                    key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(5, 63), 77.5f, Game1.random.Next(13, 51)),
                        Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;

                case Type.sofaSingle1:
                    key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-18, 19), 40, Game1.random.Next(-25, 13)),
                        Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;

                case Type.sofaDouble1:
                    // Z from -12 to 0 and X from -50 to 50, spread along the seat of the double
                    // sofa.
                    key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-50, 51), 39, Game1.random.Next(-12, 1)),
                        Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;

                //BEDROOM
                case Type.dresser:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        // On the dresser top at height 77, X from -60 to 60.
                        key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-60, 61), 77, Game1.random.Next(-60, -10)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
                case Type.bedCabinet1:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        // Next(-20, 0) gives -20 to -1; height 64 is just under the 65-unit top of
                        // the cabinet box.
                        key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-20, 0), 64, Game1.random.Next(-20, -5)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
                case Type.bedCabinet2:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-20, 0), 64, Game1.random.Next(-20, -5)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
                case Type.bedCabinet3:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-20, 0), 64, Game1.random.Next(-20, -5)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
                case Type.bedWardrobe1:
                    // This wardrobe always takes the key inside, unlike wardrobe 2.
                    hideKeyInsideObject(key);
                    return true;
                case Type.bedWardrobe2:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        // Y is 9 plus 0 to 3 steps of 46, choosing one of four heights: 9, 55, 101
                        // or 147.
                        key.position = position + Vector3.Transform(
                            new Vector3(Game1.random.Next(-94, -75), 9 + (Game1.random.Next(0, 4) * 46), Game1.random.Next(-31, -18)),
                            Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
                case Type.bedWardrobe3:
                    hideKeyInsideObject(key);
                    return true;

                //BATHROOM
                case Type.bath:
                    // Height 28, low inside the bath, over the same X and Z spread as the console
                    // table.
                    key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(-62, 63), 28, Game1.random.Next(-75, -49)),
                        Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;
                case Type.shower:
                    // Near the shower floor at height 4, inside its local X 20 to 70 and Z -70 to
                    // -20.
                    key.position = position + Vector3.Transform(new Vector3(Game1.random.Next(20, 71), 4, Game1.random.Next(-70, -19)),
                        Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = Game1.random.Next(-317, 318) / 100.0f;
                    key.state = Key.State.hiddenInSight;
                    return true;
                case Type.toilet:
                    // A fixed spot with the key tilted -0.8 radians about X and turned to match
                    // the toilet.
                    key.position = position + Vector3.Transform(new Vector3(0, 25, -47.5f), Matrix.CreateRotationY(rotationY));
                    key.rotation.Y = rotationY;
                    key.rotation.X = -0.8f;
                    key.state = Key.State.hiddenInSight;
                    return true;
                case Type.bathSink:
                    if (Game1.random.Next(1, 101) < keyInsidePercentChance)
                        hideKeyInsideObject(key);
                    else
                    {
                        // A fixed spot at height 82 with a -2.45 radian tilt about X.
                        key.position = position + Vector3.Transform(new Vector3(0, 82, -35), Matrix.CreateRotationY(rotationY));
                        key.rotation.Y = rotationY;
                        key.rotation.X = -2.45f;
                        key.state = Key.State.hiddenInSight;
                    }
                    return true;
            }
            // Reached only by types without a case above.
            return false;
        }

        /// <summary>
        /// Marks this object as holding the key and parks the key at the sphere centre, hidden
        /// inside, so searchComplete can hand it over later.
        /// </summary>
        private void hideKeyInsideObject(Key key)
        {
            holdsKey = true;
            keyHeld = key;
            key.state = Key.State.hiddenInside;
            key.position = boundingSphere.Center;
        }

        /// <summary>
        /// Merges the bounding spheres of every mesh into one, starting from the first, so the
        /// model must be set and have at least one mesh. The centre's Y is zeroed and the result is
        /// not moved by world.
        /// </summary>
        private BoundingSphere getDimensions()
        {
            BoundingSphere bsphere = new BoundingSphere();
            BoundingSphere[] meshBounds = new BoundingSphere[model.Meshes.Count];
            int index = 0;
            foreach (ModelMesh mesh in model.Meshes)
                meshBounds[index++] = mesh.BoundingSphere;

            bsphere = meshBounds[0];
            if (model.Meshes.Count > 1)
            {
                index = 1;
                do
                {
                    bsphere = BoundingSphere.CreateMerged(bsphere, meshBounds[index]);
                    index++;
                } while (index < model.Meshes.Count);
            }
            bsphere.Center.Y = 0;
            return bsphere;
            
        }

        /// <summary>
        /// Draws the model once if any ray hits the bounding sphere; the first hit draws all meshes
        /// and the overlay, then returns, so several hits never draw twice. Nothing is drawn when
        /// no ray hits or shouldDraw is false.
        /// </summary>
        public void draw(string technique, Ray[] ray)
        {
            if (shouldDraw)
            {
                for (int c = 0; c < ray.Length; c++)
                {
                    if (ray[c].Intersects(boundingSphere).HasValue)
                    {
                        //draw model
                        for (int p = 0; p < model.Meshes.Count(); p++)
                        {
                            for (int q = 0; q < model.Meshes[p].Effects.Count(); q++)
                            {
                                // technique must name a technique present in the cloned effect.
                                model.Meshes[p].Effects[q].CurrentTechnique = model.Meshes[p].Effects[q].Techniques[technique];
                                // Every camera, torch and instance value is set on the shared
                                // effects just before each mesh is drawn, because the last
                                // instance to set them wins.
                                model.Meshes[p].Effects[q].Parameters["xCamerasViewProjection"].SetValue(
                                    Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                                model.Meshes[p].Effects[q].Parameters["xLightsViewProjection"].SetValue(
                                    Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                                model.Meshes[p].Effects[q].Parameters["xWorld"].SetValue(world);
                                model.Meshes[p].Effects[q].Parameters["xTexture"].SetValue(tex);
                                model.Meshes[p].Effects[q].Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                                model.Meshes[p].Effects[q].Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                                model.Meshes[p].Effects[q].Parameters["xAmbient"].SetValue(Constants.ambientLight);
                                model.Meshes[p].Effects[q].Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                                model.Meshes[p].Effects[q].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                            }
                            model.Meshes[p].Draw();
                        }
                        drawCollisionBox();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Frustum-culled drawing. The "ShadowMap" pass is tested against the torch frustum, since
        /// that pass renders from the torch; any other technique is tested against the camera
        /// frustum.
        /// </summary>
        public void draw(string technique)
        {
            if (shouldDraw)
            {
                if (technique == "ShadowMap" ? Game1.gameplay.camera.torchFrustum.Intersects(boundingSphere) :
                    Game1.gameplay.camera.cameraFrustum.Intersects(boundingSphere))
                {
                    //draw model
                    for (int p = 0; p < model.Meshes.Count(); p++)
                    {
                        for (int q = 0; q < model.Meshes[p].Effects.Count(); q++)
                        {
                            model.Meshes[p].Effects[q].CurrentTechnique = model.Meshes[p].Effects[q].Techniques[technique];
                            model.Meshes[p].Effects[q].Parameters["xCamerasViewProjection"].SetValue(
                                Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                            model.Meshes[p].Effects[q].Parameters["xLightsViewProjection"].SetValue(
                                Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                            model.Meshes[p].Effects[q].Parameters["xWorld"].SetValue(world);
                            model.Meshes[p].Effects[q].Parameters["xTexture"].SetValue(tex);
                            model.Meshes[p].Effects[q].Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                            model.Meshes[p].Effects[q].Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                            model.Meshes[p].Effects[q].Parameters["xAmbient"].SetValue(Constants.ambientLight);
                            model.Meshes[p].Effects[q].Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                            model.Meshes[p].Effects[q].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                        }
                        model.Meshes[p].Draw();
                    }
                }
            }
            // Runs even when nothing was drawn; drawCollisionBox does nothing unless drawCB is
            // set.
            drawCollisionBox();
        }

        /// <summary>
        /// Takes corners in the object's local frame, with Y measured up from the floor, and
        /// transforms them by world, so world must be built before this is called.
        /// </summary>
        private void createBoundingBox(Vector3 min, Vector3 max)
        {
            min = Vector3.Transform(min, world);
            max = Vector3.Transform(max, world);
            boundingBox = new BoundingBox(min, max);
        }

        /// <summary>
        /// Twelve vertices make four triangles, matching the primitive count of 4 passed to
        /// DrawUserPrimitives.
        /// </summary>
        VertexPositionColor[] collisionBoxVertices = new VertexPositionColor[12];

        /// <summary>
        /// drawCB switches the overlay on; drawBox picks which shape it shows.
        /// </summary>
        private bool drawCB;
        private bool drawBox;

        /// <summary>
        /// Debug overlay that draws white triangles at the object's position, snapped to the
        /// 25-unit grid, with the camera's view and projection.
        /// </summary>
        public void drawCollisionBox()
        {
            if (drawCB)
            {
                float size = 25;
                float y;
                float yTop;

                //draw walls
                if (drawBox)
                {
                    // A flat 920 by 65 rectangle at height 50 made of two triangles, then two
                    // upright triangles from 0 to 180 along Z 0. The sphere is then rebuilt from
                    // the current box.
                    y = 50;
                    collisionBoxVertices[0] = new VertexPositionColor(new Vector3(-460, y, 0), Color.White);
                    collisionBoxVertices[1] = new VertexPositionColor(new Vector3(-460, y, -65), Color.White);
                    collisionBoxVertices[2] = new VertexPositionColor(new Vector3(460, y, 0), Color.White);
                    collisionBoxVertices[3] = new VertexPositionColor(new Vector3(460, y, 0), Color.White);
                    collisionBoxVertices[4] = new VertexPositionColor(new Vector3(-460, y, -65), Color.White);
                    collisionBoxVertices[5] = new VertexPositionColor(new Vector3(460, y, -65), Color.White);

                    y = 0;
                    yTop = 180;
                    collisionBoxVertices[6] = new VertexPositionColor(new Vector3(collisionBoxVertices[0].Position.X, y, 0), Color.White);
                    collisionBoxVertices[7] = new VertexPositionColor(new Vector3(collisionBoxVertices[1].Position.X, yTop, 0), Color.White);
                    collisionBoxVertices[8] = new VertexPositionColor(new Vector3(collisionBoxVertices[2].Position.X, y, 0), Color.White);

                    collisionBoxVertices[9] = new VertexPositionColor(new Vector3(collisionBoxVertices[3].Position.X, y, 0), Color.White);
                    collisionBoxVertices[10] = new VertexPositionColor(new Vector3(collisionBoxVertices[4].Position.X, yTop, 0), Color.White);
                    collisionBoxVertices[11] = new VertexPositionColor(new Vector3(collisionBoxVertices[5].Position.X, yTop, 0), Color.White);

                    boundingSphere = BoundingSphere.CreateFromBoundingBox(boundingBox);
                }
                //draw normal
                else
                {
                    // Replaces boundingBox with a fixed local box 150 wide, 100 tall and 100 deep,
                    // then writes only vertices 0 to 5; vertices 6 to 11 keep whatever they held
                    // before.
                    createBoundingBox(new Vector3(-75, 0, -100), new Vector3(75, 100, 0));
                    yTop = 80;

                    float startX, startZ, endX, endZ;
                    startX = -2.0f;
                    endX = 2.0f;
                    startZ = 0; endZ = -2;
                    // With size 25 the square spans X -50 to 50 and Z 0 to -50, at height 80.
                    collisionBoxVertices[0] = new VertexPositionColor(new Vector3(startX * size, yTop, startZ * size), Color.White);
                    collisionBoxVertices[1] = new VertexPositionColor(new Vector3(startX * size, yTop, endZ * size), Color.White);
                    collisionBoxVertices[2] = new VertexPositionColor(new Vector3(endX * size, yTop, startZ * size), Color.White);

                    //bottom tri
                    collisionBoxVertices[3] = new VertexPositionColor(new Vector3(endX * size, yTop, startZ * size), Color.White);
                    collisionBoxVertices[4] = new VertexPositionColor(new Vector3(startX * size, yTop, endZ * size), Color.White);
                    collisionBoxVertices[5] = new VertexPositionColor(new Vector3(endX * size, yTop, endZ * size), Color.White);

                }
                Game1.basicEffect.TextureEnabled = false;
                Game1.basicEffect.View = Game1.gameplay.camera.view;
                Game1.basicEffect.Projection = Game1.gameplay.camera.projection;
                // Rounds X and Z toward zero to a multiple of 25: 1012 becomes 1000, and -30
                // becomes -25 because C# % keeps the sign.
                Vector3 roundPositionOffset = new Vector3((position.X - (position.X % 25)),
                                                          position.Y,
                                                          (position.Z - (position.Z % 25)));
                Game1.basicEffect.World = Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(roundPositionOffset);
                foreach (EffectPass pass in Game1.basicEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // The primitive count is 4 triangles, drawn from all twelve vertices of the
                    // array.
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, collisionBoxVertices, 0, 4);
                }
            }
        }

        /// <summary>
        /// Stamps a local footprint. Each sample sets its fine cell and the coarse cell x / 4 that
        /// contains it, so one blocked sample is enough to block a coarse cell. Samples start 12
        /// units in and step 25, about one per fine cell: Point(-25, -25) with size 50 samples at
        /// -13 and 12 on each axis. Samples outside the grid are skipped.
        /// </summary>
        private void modifyCollisionGrid(Point start, Point dimensions)
        {
            // The grid is in the XZ plane, so world X and Z are fed in as a 2D point, and a Y
            // rotation becomes a Z rotation by the negated angle. Each fine cell is 25 world units
            // (x / 100 * 4), so with position.X = 1000 and local c = 12 at rotation 0,
            // worldPoint.X = 1012 and x = 40.
            Matrix footprintToWorld = Matrix.CreateRotationZ(-rotationY) * Matrix.CreateTranslation(position.X, position.Z, position.Y);
            for (int c = start.X + 12; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y + 12; r < start.Y + dimensions.Y; r += 25)
                {
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r), footprintToWorld);
                    int x = (int)((worldPoint.X / 100.0f) * 4);
                    int z = (int)((worldPoint.Y / 100.0f) * 4);
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0)) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1)))
                    {
                        Game1.gameplay.house.mainCollisionGrid[x, z, floor] = 1;
                        Game1.gameplay.house.startCollisionGrid[x / 4, z / 4, floor] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// The floor parameter hides the field, so marks go to the storey passed in. X steps by 25
        /// from start without the 12-unit inset, while Z steps by 1: Point(150, 50) with size (50,
        /// 250) samples X 150 and 175 against Z 50 to 299, 500 samples in all.
        /// </summary>
        private void modifyCollisionGrid(Point start, Point dimensions, int floor)
        {
            for (int c = start.X; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y; r < start.Y + dimensions.Y; r++)
                {
                    // Only the X and Y of the translation affect a Vector2 transform, so
                    // position.Z becomes grid Z and position.Y has no effect.
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r),
                        Matrix.CreateRotationZ(-rotationY) * Matrix.CreateTranslation(position.X, position.Z, position.Y));
                    int x = (int)((worldPoint.X / 100.0f) * 4);
                    int z = (int)((worldPoint.Y / 100.0f) * 4);
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0)) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1)))
                    {
                        Game1.gameplay.house.mainCollisionGrid[x, z, floor] = 1;
                        Game1.gameplay.house.startCollisionGrid[x / 4, z / 4, floor] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Two passes over the same samples. The first marks fine cells only; the second finds each
        /// sample's coarse cell and counts the blocked fine cells in its 4 by 4 block, including
        /// cells marked earlier by other objects, before marking the coarse cell.
        /// </summary>
        private void modifyCollisionGridBed(Point start, Point dimensions)
        {
            Matrix footprintToWorld = Matrix.CreateRotationZ(-rotationY) * Matrix.CreateTranslation(position.X, position.Z, position.Y);
            for (int c = start.X + 12; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y + 12; r < start.Y + dimensions.Y; r += 25)
                {
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r), footprintToWorld);
                    int x = (int)((worldPoint.X / 100.0f) * 4);
                    int z = (int)((worldPoint.Y / 100.0f) * 4);
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0)) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1)))
                    {
                        Game1.gameplay.house.mainCollisionGrid[x, z, floor] = 1;
                    }
                }
            }
            for (int c = start.X + 12; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y + 12; r < start.Y + dimensions.Y; r += 25)
                {
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r), footprintToWorld);
                    // The division is by 100 only, giving the coarse cell index directly. For
                    // example, worldPoint.X = 1012 gives x = 10, covering fine cells 40 to 43.
                    int x = (int)((worldPoint.X / 100.0f));
                    int z = (int)((worldPoint.Y / 100.0f));
                    // The coarse grid is a quarter of the fine grid on each axis, so the bounds
                    // are divided by 4.
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0) / 4) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1) / 4))
                    {
                        // The coarse cell's first fine cell: coarse x = 10 starts at fine column
                        // 40.
                        int baseX = x * 4; int baseZ = z * 4;
                        int count = 0;
                        for (int a = baseX; a < baseX + 4; a++)
                        {
                            for (int b = baseZ; b < baseZ + 4; b++)
                            {
                                if (Game1.gameplay.house.mainCollisionGrid[a, b, floor] == 1)
                                    count++;
                            }
                        }
                        // More than 4 means at least 5 of the 16 fine cells must be blocked.
                        if (count > 4.0f)
                        {
                            Game1.gameplay.house.startCollisionGrid[x, z, floor] = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same two passes as the Bed variant, but the threshold is count &gt; 16 times
        /// percentCoverage; a coverage of 0.25 gives the Bed rule of more than 4.
        /// </summary>
        private void modifyCollisionGrid(Point start, Point dimensions, float percentCoverage)
        {
            Matrix footprintToWorld = Matrix.CreateRotationZ(-rotationY) * Matrix.CreateTranslation(position.X, position.Z, position.Y);
            for (int c = start.X + 12; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y + 12; r < start.Y + dimensions.Y; r += 25)
                {
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r), footprintToWorld);
                    int x = (int)((worldPoint.X / 100.0f) * 4);
                    int z = (int)((worldPoint.Y / 100.0f) * 4);
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0)) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1)))
                    {
                        Game1.gameplay.house.mainCollisionGrid[x, z, floor] = 1;
                    }
                }
            }
            for (int c = start.X + 12; c < start.X + dimensions.X; c += 25)
            {
                for (int r = start.Y + 12; r < start.Y + dimensions.Y; r += 25)
                {
                    Vector2 worldPoint = Vector2.Transform(new Vector2(c, r), footprintToWorld);
                    // The division is by 100 only, so this is the coarse cell index.
                    int x = (int)((worldPoint.X / 100.0f));
                    int z = (int)((worldPoint.Y / 100.0f));
                    if ((x >= 0) && (x < Game1.gameplay.house.mainCollisionGrid.GetLength(0) / 4) &&
                        (z >= 0) && (z < Game1.gameplay.house.mainCollisionGrid.GetLength(1) / 4))
                    {
                        int baseX = x * 4; int baseZ = z * 4;
                        int count = 0;
                        for (int a = baseX; a < baseX + 4; a++)
                        {
                            for (int b = baseZ; b < baseZ + 4; b++)
                            {
                                if (Game1.gameplay.house.mainCollisionGrid[a, b, floor] == 1)
                                    count++;
                            }
                        }
                        // With 0.18 the threshold is 2.88, so a count of 3 already blocks the
                        // coarse cell.
                        if (count > 16.0f * percentCoverage)
                        {
                            Game1.gameplay.house.startCollisionGrid[x, z, floor] = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables searching and places the search icon: mod is moved first, then turned by
        /// rotationY, then moved to the box centre. At rotation 0, mod (0, 20, -15) puts the icon
        /// 20 up and 15 toward -Z from the centre. The box must already be built.
        /// </summary>
        private void setUpSearchable(Vector3 mod)
        {
            searchable = true;
            hasBeenSearched = false;
            searchIconWorld = Matrix.CreateTranslation(mod) *
                Matrix.CreateRotationY(rotationY) * Matrix.CreateTranslation(BoundingSphere.CreateFromBoundingBox(boundingBox).Center);
        }

        /// <summary>
        /// Marks the object searched. A held key is picked up; otherwise Random.Next(0, 20) == 0
        /// gives a 1 in 20 chance of reporting a collectable at the sphere centre.
        /// </summary>
        public void searchComplete()
        {
            hasBeenSearched = true;
            if (holdsKey)
                keyHeld.pickUp();
            else if (Game1.random.Next(0, 20) == 0)
                Game1.gameplay.notifyCollectableFound(boundingSphere.Center);
        }

        /// <summary>
        /// Built in setUpSearchable; getSearchIconVertices uses it to place the icon template.
        /// </summary>
        public Matrix searchIconWorld;

        /// <summary>
        /// Appends one transformed copy of each template vertex and does not clear the list, so a
        /// caller can gather the icons of many objects into one batch.
        /// </summary>
        public void getSearchIconVertices(ref List<VertexPositionNormalTexture> vertices)
        {
            for (int c = 0; c < SearchButton.interactionVertices.Length; c++)
            {
                // The vertex is a struct, so this is a copy and the shared template stays
                // unchanged.
                VertexPositionNormalTexture cloned = SearchButton.interactionVertices[c];
                cloned.Position = Vector3.Transform(cloned.Position, searchIconWorld);
                // TransformNormal ignores the translation part, so only the rotation turns the
                // normal.
                cloned.Normal = Vector3.TransformNormal(cloned.Normal, searchIconWorld);
                vertices.Add(cloned);
            }
        }
    }
}

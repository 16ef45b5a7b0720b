using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ScaryHouse.Tests
{
    // House generation: House.create as Gameplay.newGameSetUp calls it, 60x60.
    public class HouseTests
    {
        // The content Game1.loadStartUpContent loads that house generation reads: furniture
        // models (their effects and bounds), key models, the door statics.
        static void LoadContent(HeadlessGame g)
        {
            Game1.graphics = g.Graphics;
            ContentManager content = g.Content;
            Game1.effect = content.Load<Effect>("OurHLSLfile");
            Game1.torchLight = content.Load<Texture2D>("torchLight");
            Room.loadContent(content);
            RoomDecorModel.loadContent(content);
            RoomDecorVertex.loadContent(content);
            Door.loadContent(content);
            Key.loadContent(content);
        }

        // Gameplay's constructor also loads the intro screen and needs the title's font; house
        // generation uses only its house, keys and enemy.
        static House Build(int seed)
        {
            var gameplay = (Gameplay)RuntimeHelpers.GetUninitializedObject(typeof(Gameplay));
            gameplay.house = new House();
            gameplay.keys = new KeyManager(5);
            gameplay.enemy = new Enemy();
            Game1.gameplay = gameplay;
            gameplay.house.create(seed, new Point(60, 60));
            return gameplay.house;
        }

        // (door, room behind it) for each door of a room; the main hall's front door has none.
        static IEnumerable<(Door door, int adjacent, Vector3 centre, int wall)> Doors(Room room)
        {
            for (int w = 0; w < 4; w++)
            {
                if (room.door1Present[w]) yield return (room.doors[w], room.adjacentIndex[w], room.doorCentre[w], w);
                if (room.door2Present[w]) yield return (room.doors2[w], room.adjacentIndex2[w], room.door2Centre[w], w);
            }
        }

        static int RoomOf(House house, Vector3 position)
        {
            var point = new Point((int)position.X, (int)position.Z);
            return house.rooms.FindIndex(r => r.floor == (int)(position.Y / 300) && r.boundingRect.Contains(point));
        }

        [Fact]
        public void EveryRoomIsReachedThroughPairedDoors_AndTheKeysOpenTheWayOut() => Child.Run(() =>
        {
            HeadlessGame.Run(g =>
            {
                LoadContent(g);
                foreach (int seed in new[] { 0, 1, 2, 3, 4 })
                {
                    House house = Build(seed);
                    List<Room> rooms = house.rooms;
                    int gf = house.mainHallGFIndex, f = house.mainHall1FIndex;
                    Assert.Equal(Room.Type.mainHallGF, rooms[gf].type);
                    Assert.Equal(Room.Type.mainHall1F, rooms[f].type);

                    // Each door leads to a room on the same floor whose facing wall holds the
                    // same Door at the same place, and which leads back.
                    for (int i = 0; i < rooms.Count; i++)
                    {
                        foreach (var d in Doors(rooms[i]))
                        {
                            if (i == gf && d.wall == 0 && d.adjacent == -1) continue; // front door
                            Assert.InRange(d.adjacent, 0, rooms.Count - 1);
                            Room other = rooms[d.adjacent];
                            Assert.Equal(rooms[i].floor, other.floor);
                            Assert.Contains(Doors(other), o => o.wall == (d.wall + 2) % 4 && o.door == d.door
                                && o.adjacent == i && Vector3.Distance(o.centre, d.centre) < 5);
                        }
                    }

                    // Locks as KeyManager.setUp and House.createFrontDoor set them: every wing
                    // door of both main halls and the exit.
                    Assert.True(house.exit[0].locked && house.exit[1].locked);
                    foreach (int hall in new[] { gf, f })
                        Assert.All(Doors(rooms[hall]).Where(d => d.wall == 1 || d.wall == 3), d => Assert.True(d.door.locked));

                    // One key in the ground-floor main hall and one in each of the four wings.
                    Key[] keys = Game1.gameplay.keys.keys;
                    Assert.Equal(new[] { 0, 1, 2, 3, 4 }, keys.Select(k => k.lockIndex).OrderBy(x => x));
                    Assert.All(keys, k => Assert.True(k.state == Key.State.hiddenInSight || k.state == Key.State.hiddenInside));
                    int[] keyRooms = keys.Select(k => RoomOf(house, k.position)).ToArray();
                    Assert.DoesNotContain(-1, keyRooms);
                    float hallX = rooms[gf].centre.X;
                    var places = keyRooms.Select(r => r == gf ? "hall" : rooms[r].floor + (rooms[r].centre.X < hallX ? "west" : "east"));
                    Assert.Equal(new[] { "0east", "0west", "1east", "1west", "hall" }, places.OrderBy(p => p));

                    // Walk from the main halls (joined by the stairs) through unlocked doors,
                    // picking up every key on the way as Key.interaction does.
                    var reached = new HashSet<int> { gf, f };
                    var taken = new HashSet<int>();
                    for (bool more = true; more;)
                    {
                        more = false;
                        foreach (int r in reached.ToArray())
                            foreach (var d in Doors(rooms[r]))
                                if (!d.door.locked && d.adjacent >= 0) more |= reached.Add(d.adjacent);
                        for (int k = 0; k < keys.Length; k++)
                        {
                            if (reached.Contains(keyRooms[k]) && taken.Add(k))
                            {
                                house.unlockDoor(keys[k].lockIndex);
                                more = true;
                            }
                        }
                    }
                    Assert.Equal(rooms.Count, reached.Count);
                    Assert.False(house.exit[0].locked || house.exit[1].locked);
                }
            });
        });

        // A kitchen's cooker as RoomDecorVertex builds it (scale 1): every triangle winds the way
        // its normal points, the short upper door's side rails included.
        [Fact]
        public void TheCookerIsBuiltRightWayOut() => Child.Run(() =>
        {
            HeadlessGame.Run(g =>
            {
                LoadContent(g);
                var decor = new RoomDecorVertex();
                typeof(RoomDecorVertex).GetMethod("addCooker", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(decor, new object[] { Matrix.Identity, 1f });
                var v = (List<VertexPositionNormalTexture>)typeof(RoomDecorVertex).GetField("vertexDataList",
                    BindingFlags.NonPublic | BindingFlags.Instance).GetValue(decor);
                int insideOut = 0;
                for (int i = 0; i < v.Count; i += 3)
                    if (Vector3.Dot(Vector3.Cross(v[i + 1].Position - v[i].Position, v[i + 2].Position - v[i].Position), v[i].Normal) > 0) insideOut++;
                Assert.True(v.Count > 0);
                Assert.Equal(0, insideOut);
            });
        });

        static string Describe(House house)
        {
            var s = new StringBuilder();
            foreach (Room r in house.rooms)
            {
                s.Append($"{r.index} {r.floor} {r.type} {r.centre} {r.dimensions}");
                foreach (var d in Doors(r)) s.Append($" [{d.wall} {d.adjacent} {d.centre} {d.door.locked} {d.door.getPosition}]");
                foreach (RoomDecorModel m in r.roomDecorModel) s.Append($" {m.type} {m.getWorld.Translation}");
                s.AppendLine();
            }
            foreach (Key k in Game1.gameplay.keys.keys) s.AppendLine($"key {k.lockIndex} {k.state} {k.position}");
            long grid = 0;
            foreach (byte b in house.mainCollisionGrid) grid = grid * 31 + b;
            return s.Append(grid).ToString();
        }

        [Fact]
        public void OneSeedGivesOneHouse() => Child.Run(() =>
        {
            HeadlessGame.Run(g =>
            {
                LoadContent(g);
                string first = Describe(Build(7));
                string other = Describe(Build(8));
                string again = Describe(Build(7));
                Assert.Equal(first, again);
                Assert.NotEqual(first, other);
            });
        });
    }
}

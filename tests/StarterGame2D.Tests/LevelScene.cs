/*
 * Builds the scene objects that a level's controller works with, so tests can play a level without
 * reading scene files. Install hooks the scene loader so that every level or trial path is
 * recorded and rebuilt through Build, and a reload therefore replaces the objects the fields point
 * to. The public settings are read at each Build and passed into the LevelComponent and into every
 * fish and cat. Set them before the level loads, because changes made afterwards reach only the
 * next build.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Builds what a level scene holds (LevelComponent.cs:866-886), as the scene loader would:
    /// camera points, cannon, meter, then the level controller, then the bodies: ground, fish and
    /// cats (the controller's ResetGame clears the physics world, so bodies come after it).
    /// </summary>
    public class LevelScene
    {
        /// <summary>
        /// Also the fish loop count, so zero or less builds no fish.
        /// </summary>
        public int NumOfFish = 2;
        public int NumOfCats = 1;
        public int TutorialLevel = 0;
        public float LevelSpeedVariance = 1;
        /// <summary>
        /// Used as both MaxHealth and starting Health, so every cat starts at full health.
        /// </summary>
        public float CatHealth = 10;
        public int CatLevelsOfDamage = 0;
        public int FishBonusPoints = 0;
        /// <summary>The camera's world limits, as the scene sets them (UnMount turns them on).</summary>
        public Vector2 CameraWorldLimitMin = new Vector2(-1000, -1000), CameraWorldLimitMax = new Vector2(1000, 1000);

        public T2DSceneCamera Camera;
        public T2DAnimatedSprite Cannon;
        public T2DStaticSprite Meter;
        public T2DSceneObject CameraStart, CameraSnap, Controller, Ground;
        public LevelComponent Level;
        public List<T2DAnimatedSprite> Fish = new List<T2DAnimatedSprite>();
        public List<T2DAnimatedSprite> Cats = new List<T2DAnimatedSprite>();
        /// <summary>
        /// Build does not clear this, so each reload appends, and tests count it to tell a restart
        /// from the first load.
        /// </summary>
        public List<string> Loaded = new List<string>();

        /// <summary>Builds this level whenever a level or trial level scene is loaded.</summary>
        public LevelScene Install()
        {
            Game.Instance.SceneLoader.SceneBuilder = path =>
            {
                // Any other path, such as the title or the selects, passes through untouched.
                if (path.Contains("AFLevel") || path.Contains("PFTrial"))
                {
                    Loaded.Add(path);
                    Build();
                }
            };
            return this;
        }

        /// <summary>
        /// Name, position and size are set before registering, so the object joins the database
        /// already named and placed.
        /// </summary>
        private static T Register<T>(T obj, string name, Vector2 position, Vector2 size) where T : T2DSceneObject
        {
            obj.Name = name;
            obj.Position = position;
            obj.Size = size;
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// Every body, ground included, gets a geometry whose collisions call TakeDamage.
        /// </summary>
        private static void AddBody(T2DSceneObject obj, bool isStatic)
        {
            obj.Components.AddComponent(new FSBodyComponent { IsStatic = isStatic });
            obj.Components.AddComponent(new FSGeomComponent { OnCollision = ColliderActionComponent.TakeDamage });
        }

        public void Build()
        {
            // Clearing stops a rebuild from keeping fish and cats from an earlier load.
            Fish.Clear();
            Cats.Clear();
            Camera = Register(new T2DSceneCamera(), "Camera", new Vector2(0, 0), new Vector2(100, 75));
            Camera.CameraWorldLimitMin = CameraWorldLimitMin;
            Camera.CameraWorldLimitMax = CameraWorldLimitMax;
            Cannon = new T2DAnimatedSprite();
            // The link point sits at local (1, 0), which tests treat as the cannon mouth when
            // launching.
            Cannon.LinkPoints.AddLinkPoint("LinkPoint1", new Vector2(1, 0), 0);
            Cannon.Components.AddComponent(new AnimationComponent { PlayMyAnimation = true });
            Register(Cannon, "Cannon", new Vector2(0, 20), new Vector2(20, 10));
            Meter = Register(new T2DStaticSprite(), "Meter", new Vector2(-40, 0), new Vector2(18, 40));
            CameraStart = Register(new T2DSceneObject(), "CameraStart", new Vector2(0, 0), new Vector2(1, 1));
            CameraSnap = Register(new T2DSceneObject(), "CameraSnap", new Vector2(150, 0), new Vector2(1, 1));
            // Registered only under its name; no field keeps it.
            Register(new T2DSceneObject(), "CameraMovement", new Vector2(0, 0), new Vector2(1, 1));

            Controller = new T2DSceneObject();
            Level = new LevelComponent
            {
                FishGroup = "Fish", NumOfFish = NumOfFish, NumOfCats = NumOfCats, LevelMusic = "level",
                LevelSpeedVariance = LevelSpeedVariance, TutorialLevel = TutorialLevel,
            };
            Controller.Components.AddComponent(Level);
            Register(Controller, "LevelController", Vector2.Zero, new Vector2(1, 1));

            Ground = new T2DSceneObject();
            AddBody(Ground, true);
            Register(Ground, "Ground", new Vector2(0, 50), new Vector2(2000, 20));
            for (int i = 1; i <= NumOfFish; i++)
            {
                T2DAnimatedSprite fish = new T2DAnimatedSprite();
                AddBody(fish, false);
                fish.Components.AddComponent(new DestructibleComponent { MaxHealth = 100, Health = 100, DamageDealt = 5 });
                fish.Components.AddComponent(new AngryBirdComponent { BonusPoints = FishBonusPoints });
                // Fish i sits at x = -20 - 10i, so fish 1 is at (-30, 35) and fish 2 at (-40, 35),
                // left of the cannon.
                Fish.Add(Register(fish, "Fish" + i, new Vector2(-20 - 10 * i, 35), new Vector2(6, 6)));
            }
            for (int i = 1; i <= NumOfCats; i++)
            {
                T2DAnimatedSprite cat = new T2DAnimatedSprite();
                AddBody(cat, false);
                // ScorePoints of 500 is the level score tests expect when a cat dies.
                cat.Components.AddComponent(new DestructibleComponent { MaxHealth = CatHealth, Health = CatHealth, ScorePoints = 500, LevelsOfDamage = CatLevelsOfDamage });
                cat.Components.AddComponent(new PigComponent());
                // Cat i sits at x = 100 + 20i, so cat 1 is at (120, 35).
                Cats.Add(Register(cat, "Cat" + i, new Vector2(100 + 20 * i, 35), new Vector2(10, 10)));
            }
        }
    }
}

// Stand-in for the 2D scene of the Torque X 2D engine (GarageGames.Torque.T2D and the small
// namespaces beside it), which is not to be had here. Written from the game's call sites: scene
// objects with position, size, rotation, link points and mounting, a camera with zoom, limits and
// shake, animated sprites whose animation ends, scrollers, and collision and trigger callbacks
// (their contacts are found by the plain physics in FarseerStandIn.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.SceneGraph;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.MathUtil
{
    public struct RectangleF
    {
        public float X, Y, Width, Height;

        public RectangleF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }

        public bool Intersects(RectangleF other)
        {
            return X < other.X + other.Width && other.X < X + Width && Y < other.Y + other.Height && other.Y < Y + Height;
        }
    }
}

namespace GarageGames.Torque.Materials
{
    public class RenderMaterial
    {
        public bool IsTranslucent { get; set; }
    }

    public class SimpleMaterial : RenderMaterial
    {
        public bool IsColorBlended { get; set; }
    }

    public class LightingMaterial : RenderMaterial
    {
    }
}

namespace GarageGames.Torque.SceneGraph
{
    public interface ISceneCamera
    {
    }
}

namespace GarageGames.Torque.Util
{
    public class ReadOnlyArray<T>
    {
        private readonly T[] _items;

        public ReadOnlyArray(T[] items) { _items = items; }

        public int Count { get { return _items.Length; } }
        public T this[int index] { get { return _items[index]; } }
    }

    public static class TorqueUtil
    {
        private static readonly Random _random = new Random(1);

        public static float GetFastRandomFloat(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
        public static float GetFastRandomFloat(float max) { return GetFastRandomFloat(0, max); }
        public static int GetFastRandomInt() { return _random.Next(); }
        public static float GetRandomFloat(float min, float max) { return GetFastRandomFloat(min, max); }
    }
}

namespace GarageGames.Torque.Platform
{
    public class XGamePadDevice
    {
        /// <summary>Codes the gamepad device reports.</summary>
        public enum GamePadObjects
        {
            Up = 1, Down = 2, Left = 4, Right = 8, Start = 16, Back = 32, LeftThumbButton = 64, RightThumbButton = 128,
            LeftShoulder = 256, RightShoulder = 512, A = 1024, B = 2048, X = 4096, Y = 8192,
            LeftThumbX = 16384, LeftThumbY = 32768, LeftThumbUp = 65536, LeftThumbDown = 131072,
            LeftThumbLeft = 262144, LeftThumbRight = 524288, RightThumbX = 1048576, RightThumbY = 2097152,
            LeftTrigger = 67108864, RightTrigger = 134217728
        }
    }
}

namespace GarageGames.Torque.T2D
{
    using GarageGames.Torque.FarseerEngine;

    public struct T2DCollisionInfo
    {
    }

    public class T2DCollisionMaterial
    {
    }

    public delegate void T2DResolveCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, ref T2DCollisionInfo info, T2DCollisionMaterial physicsMaterial, bool handleBoth);
    public delegate void T2DOnCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial);
    public delegate void T2DTriggerComponentOnEnterDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    /// <summary>Collision callbacks of a scene object (the scene binds them by name).</summary>
    public class T2DCollisionComponent : TorqueComponent
    {
        public TorqueObjectType CollidesWith { get; set; } = TorqueObjectType.AllObjects;
        public T2DOnCollisionDelegate OnCollision { get; set; }
        public T2DResolveCollisionDelegate ResolveCollision { get; set; }

        public override void CopyTo(TorqueComponent obj)
        {
            T2DCollisionComponent c = (T2DCollisionComponent)obj;
            c.CollidesWith = CollidesWith;
            c.OnCollision = OnCollision;
            c.ResolveCollision = ResolveCollision;
        }
    }

    /// <summary>A region that calls OnEnter once when another object starts to overlap it.</summary>
    public class T2DTriggerComponent : TorqueComponent
    {
        internal readonly HashSet<T2DSceneObject> _inside = new HashSet<T2DSceneObject>();

        public T2DTriggerComponentOnEnterDelegate OnEnter { get; set; }

        public override void CopyTo(TorqueComponent obj)
        {
            ((T2DTriggerComponent)obj).OnEnter = OnEnter;
        }
    }

    /// <summary>Linear velocity of the owner (one velocity per object, shared with FSBodyComponent).</summary>
    public class T2DPhysicsComponent : TorqueComponent
    {
        private T2DSceneObject SceneObject { get { return (T2DSceneObject)Owner; } }

        public Vector2 Velocity { get { return SceneObject._velocity; } set { SceneObject._velocity = value; } }
        public float VelocityX { get { return SceneObject._velocity.X; } set { SceneObject._velocity.X = value; } }
        public float VelocityY { get { return SceneObject._velocity.Y; } set { SceneObject._velocity.Y = value; } }
    }

    /// <summary>
    /// Only the minimum limit is kept, and nothing in this stub reads it, so no object is ever held
    /// inside a world limit, unlike Torque X, whose world limit component keeps its owner within
    /// the limit rectangle.
    /// </summary>
    public class T2DWorldLimitComponent : TorqueComponent
    {
        public Vector2 MoveLimitMin { get; set; }

        public override void CopyTo(TorqueComponent obj)
        {
            ((T2DWorldLimitComponent)obj).MoveLimitMin = MoveLimitMin;
        }
    }

    public class T2DLinkPointComponent
    {
        private readonly Dictionary<string, Tuple<Vector2, float>> _points = new Dictionary<string, Tuple<Vector2, float>>();

        /// <summary>Adds a link point in object space (-1..1 across the object), as a scene does.</summary>
        public void AddLinkPoint(string name, Vector2 position, float rotation)
        {
            _points[name] = Tuple.Create(position, rotation);
        }

        public bool GetLinkPoint(string name, out Vector2 position, out float rotation)
        {
            Tuple<Vector2, float> point;
            bool found = _points.TryGetValue(name, out point);
            position = found ? point.Item1 : Vector2.Zero;
            rotation = found ? point.Item2 : 0;
            return found;
        }

        internal T2DLinkPointComponent Copy()
        {
            T2DLinkPointComponent copy = new T2DLinkPointComponent();
            foreach (KeyValuePair<string, Tuple<Vector2, float>> point in _points)
                copy._points[point.Key] = point.Value;
            return copy;
        }
    }

    public class T2DSceneObject : TorqueObject
    {
        internal Vector2 _velocity;
        private T2DLinkPointComponent _linkPoints = new T2DLinkPointComponent();

        public T2DSceneObject()
        {
            Visible = true;
            VisibilityLevel = 1;
            CollisionsEnabled = true;
        }

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 Size { get; set; } = new Vector2(10, 10);
        public bool Visible { get; set; }
        public float VisibilityLevel { get; set; }
        public int Layer { get; set; }
        public bool FlipX { get; set; }
        public bool CollisionsEnabled { get; set; }
        public T2DLinkPointComponent LinkPoints { get { return _linkPoints; } }

        /// <summary>The physics component, added on first use.</summary>
        public T2DPhysicsComponent Physics { get { return _Get<T2DPhysicsComponent>(); } }

        /// <summary>The collision component, added on first use.</summary>
        public T2DCollisionComponent Collision { get { return _Get<T2DCollisionComponent>(); } }

        private T _Get<T>() where T : TorqueComponent, new()
        {
            T component = Components.FindComponent<T>();
            if (component == null)
                Components.AddComponent(component = new T());
            return component;
        }

        public RectangleF WorldClipRectangle
        {
            get { return new RectangleF(Position.X - Size.X / 2, Position.Y - Size.Y / 2, Size.X, Size.Y); }
        }

        public Vector2 GetWorldLinkPosition(Vector2 localPosition, float rotation, Vector2 offset)
        {
            Vector2 local = new Vector2(localPosition.X * Size.X / 2, localPosition.Y * Size.Y / 2) + offset;
            float radians = MathHelper.ToRadians(Rotation);
            float cos = (float)System.Math.Cos(radians), sin = (float)System.Math.Sin(radians);
            return Position + new Vector2(local.X * cos - local.Y * sin, local.X * sin + local.Y * cos);
        }

        public void WarpToPosition(Vector2 position, float rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        // Mounting: the object follows a link point (or the centre) of its parent each tick.
        public T2DSceneObject MountedTo { get; private set; }
        public bool IsMounted { get { return MountedTo != null; } }
        /// <summary>
        /// MountForce and UseMountForce are stored but never read in this stub: a mounted object
        /// snaps to its link point on every tick, whereas in Torque X a mount force pulls it toward
        /// that point over time.
        /// </summary>
        public float MountForce { get; set; }
        public bool UseMountForce { get; set; }
        public bool TrackMountRotation { get; set; }
        internal bool _ownedByMount;
        private string _mountLinkPoint;
        private Vector2 _mountOffset;

        public void Mount(T2DSceneObject parent, string linkPoint, bool ownedByMount)
        {
            Mount(parent, linkPoint, Vector2.Zero, 0, true);
            _ownedByMount = ownedByMount;
        }

        public void Mount(T2DSceneObject parent, string linkPoint, Vector2 offset, float rotation, bool trackRotation)
        {
            MountedTo = parent;
            _mountLinkPoint = linkPoint;
            _mountOffset = offset;
            TrackMountRotation = trackRotation;
            _ownedByMount = false;
            _FollowMount();
        }

        public void Dismount()
        {
            MountedTo = null;
        }

        internal void _FollowMount()
        {
            Vector2 local;
            float rotation;
            MountedTo.LinkPoints.GetLinkPoint(_mountLinkPoint ?? string.Empty, out local, out rotation);
            Position = MountedTo.GetWorldLinkPosition(local, 0, _mountOffset);
            if (TrackMountRotation)
                Rotation = MountedTo.Rotation;
        }

        internal override void _CopyState(TorqueObject clone)
        {
            T2DSceneObject copy = (T2DSceneObject)clone;
            copy._linkPoints = _linkPoints.Copy();
            copy.MountedTo = null;
        }

        internal override void _OnRegistered()
        {
            T2DScene.Instance._Add(this);
        }

        internal override void _OnUnregistered()
        {
            T2DScene.Instance._Remove(this);
        }

        /// <summary>Advances what the object does over time (scene tick).</summary>
        internal virtual void _Update(float dt) { }
    }

    public class T2DStaticSprite : T2DSceneObject
    {
        public RenderMaterial Material { get; set; } = new SimpleMaterial();
    }

    public class T2DAnimationData
    {
        public RenderMaterial Material { get; set; } = new SimpleMaterial();
        /// <summary>Seconds one run of the animation lasts.</summary>
        public float AnimationDuration { get; set; } = 1;
        /// <summary>Loops when true; otherwise the animation ends after one run.</summary>
        public bool AnimationCycle { get; set; }
    }

    public class T2DAnimatedSprite : T2DSceneObject
    {
        private float _elapsed;
        private bool _paused;

        public T2DAnimationData AnimationData { get; set; } = new T2DAnimationData();
        public bool IsAnimationPlaying { get; private set; }

        public void PlayAnimation()
        {
            _elapsed = 0;
            _paused = false;
            IsAnimationPlaying = true;
        }

        public void PlayAnimation(T2DAnimationData data)
        {
            AnimationData = data;
            PlayAnimation();
        }

        public void PauseAnimation() { _paused = true; }
        public void ResumeAnimation() { _paused = false; }

        /// <summary>No frame is drawn, so there is none to step.</summary>
        public void AdvanceFrame() { }

        internal override void _Update(float dt)
        {
            if (!IsAnimationPlaying || _paused)
                return;
            _elapsed += dt;
            if (!AnimationData.AnimationCycle && _elapsed >= AnimationData.AnimationDuration)
                IsAnimationPlaying = false;
        }
    }

    public class T2DScroller : T2DSceneObject
    {
        public RenderMaterial Material { get; set; } = new SimpleMaterial();
        public float TextureOffsetX { get; set; }
        public float TextureOffsetY { get; set; }
        public float ScrollRateX { get; set; }
        public float ScrollRateY { get; set; }

        internal override void _Update(float dt)
        {
            TextureOffsetX += ScrollRateX * dt;
            TextureOffsetY += ScrollRateY * dt;
        }
    }

    public class T2DParticleEffect : T2DSceneObject
    {
    }

    public class T2DSceneCamera : T2DSceneObject, ISceneCamera
    {
        public float Zoom { get; set; } = 1;
        public float FarDistance { get; set; }
        public Vector2 CameraWorldLimitMin { get; set; }
        public Vector2 CameraWorldLimitMax { get; set; }
        public bool UseCameraWorldLimits { get; set; }
        public float ShakeMagnitude { get; private set; }

        /// <summary>
        /// In this stub the duration is ignored and the magnitude is only stored, so the camera
        /// never moves and nothing ends the shake, unlike Torque X, where the camera shakes for the
        /// given time and then settles.
        /// </summary>
        public void StartShake(float magnitude, float duration)
        {
            ShakeMagnitude = magnitude;
        }

        internal override void _Update(float dt)
        {
            if (UseCameraWorldLimits)
                Position = new Vector2(System.Math.Min(System.Math.Max(Position.X, CameraWorldLimitMin.X), CameraWorldLimitMax.X),
                                       System.Math.Min(System.Math.Max(Position.Y, CameraWorldLimitMin.Y), CameraWorldLimitMax.Y));
        }
    }

    public static class T2DSceneContainer
    {
        public static bool BinCleanImmediate { get; set; }
    }

    public class ParallaxManager
    {
        private static readonly ParallaxManager _instance = new ParallaxManager();

        public static ParallaxManager Instance { get { return _instance; } }

        public T2DSceneCamera ParallaxTarget { get; set; }
    }

    /// <summary>Angles are in degrees, 0 pointing up (negative Y), turning clockwise.</summary>
    public static class T2DVectorUtil
    {
        public static Vector2 VectorFromAngle(float degrees)
        {
            float radians = MathHelper.ToRadians(degrees);
            return new Vector2((float)System.Math.Sin(radians), -(float)System.Math.Cos(radians));
        }

        public static float AngleFromTarget(Vector2 from, Vector2 to)
        {
            Vector2 d = to - from;
            float degrees = MathHelper.ToDegrees((float)System.Math.Atan2(d.X, -d.Y));
            return degrees < 0 ? degrees + 360 : degrees;
        }

        public static Vector2 VelocityFromTarget(Vector2 from, Vector2 to, float speed)
        {
            Vector2 d = to - from;
            d.Normalize();
            return d * speed;
        }
    }

    /// <summary>The registered scene objects, moved on each tick by the scene.</summary>
    internal class T2DScene
    {
        internal static readonly T2DScene Instance = new T2DScene();
        internal readonly List<T2DSceneObject> Objects = new List<T2DSceneObject>();

        internal void _Add(T2DSceneObject obj) { Objects.Add(obj); }

        internal void _Remove(T2DSceneObject obj)
        {
            Objects.Remove(obj);
            foreach (T2DSceneObject mounted in Objects.Where(o => o.MountedTo == obj).ToArray())
            {
                mounted.Dismount();
                if (mounted._ownedByMount)
                    mounted.MarkForDelete = true;
            }
        }

        /// <summary>One scene step: physics, then mounts, animations, scrollers and camera.</summary>
        internal void _Tick(float dt)
        {
            FSPhysicsSwitchboard.SimulatorInstance._Step(Objects.ToArray(), dt);
            foreach (T2DSceneObject obj in Objects.ToArray())
            {
                if (obj.IsMounted)
                    obj._FollowMount();
                obj._Update(dt);
            }
        }
    }
}

// Stand-in for Farseer Physics 2 and Torque X's Farseer glue (GarageGames.Torque.FarseerEngine),
// which are not to be had here. Plain physics written from the game's call sites: bodies move by
// their velocity and gravity each step (static ones don't); overlapping boxes whose collision is on
// call their handlers (Farseer geoms, T2D collision and trigger callbacks), then stop or bounce, so
// thrown objects come to rest. Rotation is not simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// Empty in this stub, so collision handlers get a contact list with no contacts, whereas in
    /// Farseer Physics it is a list of the contact points found for the collision.
    /// </summary>
    public class ContactList
    {
    }

    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    public class Geom
    {
        internal Geom(T2DSceneObject owner) { Owner = owner; CollisionResponseEnabled = true; }

        public T2DSceneObject Owner { get; internal set; }
        public bool CollisionResponseEnabled { get; set; }
    }
}

namespace FarseerGames.FarseerPhysics.Factories
{
    internal class NamespaceHolder { }
}

namespace GarageGames.Torque.FarseerEngine
{
    using FarseerGames.FarseerPhysics.Collisions;

    /// <summary>A body: the owner's velocity (shared with T2DPhysicsComponent), gravity and mass.</summary>
    public class FSBodyComponent : TorqueComponent
    {
        private T2DSceneObject SceneObject { get { return (T2DSceneObject)Owner; } }

        public Vector2 LinearVelocity { get { return SceneObject._velocity; } set { SceneObject._velocity = value; } }
        public float AngularVelocity { get; set; }
        public bool IsStatic { get; set; }
        public bool IgnoreGravity { get; set; }
        /// <summary>
        /// Mass is copied to clones but never read by this stub's bounce, which splits separation
        /// evenly between two moving bodies; Farseer weighs collision impulses by mass.
        /// </summary>
        public float Mass { get; set; } = 1;

        public override void CopyTo(TorqueComponent obj)
        {
            FSBodyComponent body = (FSBodyComponent)obj;
            body.IsStatic = IsStatic;
            body.IgnoreGravity = IgnoreGravity;
            body.Mass = Mass;
        }
    }

    /// <summary>A box the size of the owner that collides while CollisionEnabled is set.</summary>
    public class FSGeomComponent : TorqueComponent
    {
        private Geom _geom;

        public bool CollisionEnabled { get; set; } = true;
        public CollisionEventHandler OnCollision { get; set; }

        public Geom Geom
        {
            get
            {
                if (_geom == null || _geom.Owner != Owner)
                    _geom = new Geom((T2DSceneObject)Owner);
                return _geom;
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            FSGeomComponent geom = (FSGeomComponent)obj;
            geom.CollisionEnabled = CollisionEnabled;
            geom.OnCollision = OnCollision;
        }
    }

    public class PhysicsSimulator
    {
        private readonly HashSet<T2DSceneObject> _cleared = new HashSet<T2DSceneObject>();

        /// <summary>World units per second squared, Y pointing down.</summary>
        public Vector2 Gravity { get; set; } = new Vector2(0, 40);

        /// <summary>Restitution of a bounce.</summary>
        public float Restitution { get; set; } = 0.3f;

        /// <summary>Drops all bodies now in the world; bodies registered later take part again.</summary>
        public void Clear()
        {
            // In this stub only motion is dropped: a cleared object with a body stops moving and
            // counts as static, while its box still collides and calls its handlers. Farseer's
            // Clear removes geoms and joints along with bodies.
            foreach (T2DSceneObject obj in T2DScene.Instance.Objects)
                _cleared.Add(obj);
        }

        private bool _Dynamic(T2DSceneObject obj)
        {
            FSBodyComponent body = obj.Components.FindComponent<FSBodyComponent>();
            if (body != null)
                return !body.IsStatic && !_cleared.Contains(obj);
            return obj.Components.FindComponent<T2DPhysicsComponent>() != null;
        }

        private static bool _Collides(T2DSceneObject obj)
        {
            if (!obj.CollisionsEnabled)
                return false;
            FSGeomComponent geom = obj.Components.FindComponent<FSGeomComponent>();
            if (geom != null)
                return geom.CollisionEnabled;
            return obj.Components.FindComponent<T2DCollisionComponent>() != null || obj.Components.FindComponent<T2DTriggerComponent>() != null;
        }

        internal void _Step(T2DSceneObject[] objects, float dt)
        {
            _cleared.RemoveWhere(o => !o.IsRegistered);
            if (dt <= 0)
                return;
            foreach (T2DSceneObject obj in objects)
            {
                if (obj.IsMounted || !_Dynamic(obj))
                    continue;
                FSBodyComponent body = obj.Components.FindComponent<FSBodyComponent>();
                if (body != null && !body.IgnoreGravity)
                    obj._velocity += Gravity * dt;
                obj.Position += obj._velocity * dt;
            }

            T2DSceneObject[] colliders = objects.Where(o => o.IsRegistered && _Collides(o)).ToArray();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    T2DSceneObject a = colliders[i], b = colliders[j];
                    if (!a.IsRegistered || !b.IsRegistered)
                        continue;
                    bool overlap = a.WorldClipRectangle.Intersects(b.WorldClipRectangle);
                    _Triggers(a, b, overlap);
                    _Triggers(b, a, overlap);
                    if (!overlap || (!_Dynamic(a) && !_Dynamic(b)) || !_Solid(a) || !_Solid(b))
                        continue;
                    _Contact(a, b);
                }
        }

        private static bool _Solid(T2DSceneObject obj)
        {
            return obj.Components.FindComponent<FSGeomComponent>() != null || obj.Components.FindComponent<T2DCollisionComponent>() != null;
        }

        private static void _Triggers(T2DSceneObject trigger, T2DSceneObject other, bool overlap)
        {
            T2DTriggerComponent t = trigger.Components.FindComponent<T2DTriggerComponent>();
            if (t == null)
                return;
            if (!overlap)
            {
                t._inside.Remove(other);
                return;
            }
            if (t._inside.Add(other) && t.OnEnter != null)
                t.OnEnter(trigger, other);
        }

        /// <summary>Calls the handlers of both objects, then separates them and bounces.</summary>
        private void _Contact(T2DSceneObject a, T2DSceneObject b)
        {
            bool respond = true;
            FSGeomComponent ga = a.Components.FindComponent<FSGeomComponent>(), gb = b.Components.FindComponent<FSGeomComponent>();
            if (ga != null && gb != null)
            {
                ContactList contacts = new ContactList();
                if (ga.OnCollision != null)
                    respond &= ga.OnCollision(ga.Geom, gb.Geom, contacts);
                if (gb.OnCollision != null)
                    respond &= gb.OnCollision(gb.Geom, ga.Geom, contacts);
                respond &= ga.Geom.CollisionResponseEnabled && gb.Geom.CollisionResponseEnabled;
            }
            respond &= _T2DCollision(a, b) & _T2DCollision(b, a);
            // A handler that moved either object away (a warp) leaves no contact to resolve.
            if (!respond || !a.IsRegistered || !b.IsRegistered || !a.WorldClipRectangle.Intersects(b.WorldClipRectangle))
                return;

            RectangleOverlap(a, b, out Vector2 normal, out float depth);
            bool da = _Dynamic(a), db = _Dynamic(b);
            float share = da && db ? 0.5f : 1;
            if (da) a.Position -= normal * depth * share;
            if (db) b.Position += normal * depth * share;

            float va = Vector2Dot(a._velocity, normal), vb = Vector2Dot(b._velocity, normal);
            float threshold = Gravity.Length() / 15;
            if (da && db)
            {
                float na = vb * Restitution, nb = va * Restitution;
                a._velocity = _Settle(a._velocity + normal * (na - va), normal, threshold);
                b._velocity = _Settle(b._velocity + normal * (nb - vb), normal, threshold);
            }
            else if (da && va > 0)
                a._velocity = _Settle(a._velocity - normal * va * (1 + Restitution), normal, threshold);
            else if (db && vb < 0)
                b._velocity = _Settle(b._velocity - normal * vb * (1 + Restitution), normal, threshold);
        }

        /// <summary>Slow movement along the contact stops; friction slows the rest.</summary>
        private static Vector2 _Settle(Vector2 velocity, Vector2 normal, float threshold)
        {
            float along = Vector2Dot(velocity, normal);
            Vector2 tangent = (velocity - normal * along) * 0.8f;
            if (System.Math.Abs(along) < threshold)
                along = 0;
            if (tangent.Length() < threshold)
                tangent = Vector2.Zero;
            return tangent + normal * along;
        }

        private static bool _T2DCollision(T2DSceneObject ours, T2DSceneObject theirs)
        {
            T2DCollisionComponent c = ours.Components.FindComponent<T2DCollisionComponent>();
            if (c == null || !theirs.TestObjectType(c.CollidesWith))
                return c == null;
            T2DCollisionInfo info = new T2DCollisionInfo();
            T2DResolveCollisionDelegate resolve = c.ResolveCollision;
            T2DCollisionMaterial material = new T2DCollisionMaterial();
            if (c.OnCollision != null)
                c.OnCollision(ours, theirs, info, ref resolve, ref material);
            if (resolve != null)
                resolve(ours, theirs, ref info, material, false);
            return true;
        }

        private static float Vector2Dot(Vector2 a, Vector2 b) { return a.X * b.X + a.Y * b.Y; }

        /// <summary>The axis of least overlap, pointing from a to b, and the overlap along it.</summary>
        private static void RectangleOverlap(T2DSceneObject a, T2DSceneObject b, out Vector2 normal, out float depth)
        {
            Vector2 d = b.Position - a.Position;
            float ox = (a.Size.X + b.Size.X) / 2 - System.Math.Abs(d.X);
            float oy = (a.Size.Y + b.Size.Y) / 2 - System.Math.Abs(d.Y);
            if (ox < oy)
            {
                normal = new Vector2(d.X < 0 ? -1 : 1, 0);
                depth = ox;
            }
            else
            {
                normal = new Vector2(0, d.Y < 0 ? -1 : 1);
                depth = oy;
            }
        }
    }

    public static class FSPhysicsSwitchboard
    {
        private static readonly PhysicsSimulator _simulator = new PhysicsSimulator();

        public static PhysicsSimulator SimulatorInstance { get { return _simulator; } }
    }
}

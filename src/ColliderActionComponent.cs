/*
 * Supplies static collision and trigger callbacks that scene data can attach to Torque X 2D
 * objects, plus one Farseer geometry collision handler, takeDamage, that settles damage between
 * two DestructibleComponent holders. Each callback looks up components on the colliding objects
 * and acts only on the ones it finds, such as TransformerComponent, WarpObjectComponent,
 * AnimationComponent or the physics component. The schema-typed static properties hand these
 * methods out as delegates, and all of them except KillBird build a new delegate on every read.
 * The instance side does no per-tick work and accepts only T2DSceneObject owners.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using C3.XNA;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.FarseerEngine;
using FarseerGames.FarseerPhysics.Collisions;
namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class ColliderActionComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Built once and shared, so every read of KillBird returns the same delegate instance
        /// pointing at dealMaxDamage.
        /// </summary>
        protected static T2DResolveCollisionDelegate _resolveKill = new T2DResolveCollisionDelegate(dealMaxDamage);

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }
        /// <summary>
        /// Exposes takeDamage through the Farseer CollisionEventHandler signature (two Geom objects
        /// and a ContactList, returning bool) rather than the Torque collision delegates the other
        /// properties use.
        /// </summary>
        [TorqueXmlSchemaType]
        public static CollisionEventHandler TakeDamage
        {
            get { return takeDamage; }
        }

        [TorqueXmlSchemaType]
        public static T2DResolveCollisionDelegate KillBird
        {
            get { return _resolveKill; }
        }
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderActionSelf
        {
            get { return new T2DOnCollisionDelegate(DoActionSelf); }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderActionOther
        {
            get { return new T2DOnCollisionDelegate(DoActionOther); }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate WarpObjects
        {
            get { return new T2DOnCollisionDelegate(WarpObject); }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate PlayMyAnimation
        {
            get { return new T2DOnCollisionDelegate(_PlayMyAnimation); }
        }

        /// <summary>
        /// Trigger-enter delegates receive only the two scene objects, which is why _PlayAnimation
        /// repeats _PlayMyAnimation's body with the shorter signature.
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnEnterDelegate PlayAnimationComponent
        {
            get { return new T2DTriggerComponentOnEnterDelegate(_PlayAnimation); }
        }
        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnEnterDelegate ShowObjectFocus
        {
            get { return new T2DTriggerComponentOnEnterDelegate(_ShowObjectFocus); }
        }
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate ColliderChangeDirection
        {
            get { return new T2DOnCollisionDelegate(ChangeDirection); }
        }

        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        #region TorqueComponent Methods

        /// <summary>
        /// Copies from this component to the specified component.
        /// </summary>
        /// <param name="obj">The component to copy to.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // This component has no fields of its own, so the base copy is all that happens.
            base.CopyTo(obj);
        }
        #endregion

        /// <summary>
        /// A collision with an object carrying a WeaponComponent is ignored. Any other collision
        /// makes our own TransformerComponent, if present, call Transform.
        /// </summary>
        public static void DoActionSelf(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            TransformerComponent tComponent = ourObject.Components.FindComponent<TransformerComponent>();
            WeaponComponent wComponent = theirObject.Components.FindComponent<WeaponComponent>();

            if (wComponent != null)
            {
                return;
            }
            else
            {
                if (tComponent != null)
                {
                    tComponent.Transform();
                }
            }//End Else
        }
        /// <summary>
        /// Unlike DoActionSelf there is no weapon check: the other object's TransformerComponent
        /// transforms on any contact.
        /// </summary>
        public static void DoActionOther(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            TransformerComponent pComponent = theirObject.Components.FindComponent<TransformerComponent>();
            if (pComponent != null)
            {
                pComponent.Transform();
            }
        }
        /// <summary>
        /// Precondition: the entering object carries an ObjectFocusComponent, whose Activate flag
        /// is set to true on entry.
        /// </summary>
        public static void _ShowObjectFocus(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            ObjectFocusComponent focusComponent = theirObject.Components.FindComponent<ObjectFocusComponent>();
            focusComponent.Activate = true;
        }
        /// <summary>
        /// Our WarpComponent is handed to the other object's WarpObjectComponent, which carries out
        /// the warp. Objects without a WarpObjectComponent are left alone.
        /// </summary>
        public static void WarpObject(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            WarpComponent wComponent = ourObject.Components.FindComponent<WarpComponent>();
            WarpObjectComponent wObjectComponent = theirObject.Components.FindComponent<WarpObjectComponent>();
            if(wObjectComponent != null)
            wObjectComponent.Warp(wComponent);
        }
        public static void _PlayMyAnimation(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            AnimationComponent pAnimComponent = ourObject.Components.FindComponent<AnimationComponent>();
            if (pAnimComponent != null)
            {
                pAnimComponent.PlayAnimation();
            }
        }//End _PlayAnimation
        public static void _PlayAnimation(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            AnimationComponent pAnimComponent = ourObject.Components.FindComponent<AnimationComponent>();
            if (pAnimComponent != null)
            {
                pAnimComponent.PlayAnimation();
            }
        }//End _PlayAnimation
        #region Change Directions

        /// <summary>
        /// Requires a T2DPhysicsComponent on our object. Only the horizontal axis is mirrored:
        /// VelocityX 4 becomes -4, VelocityY is untouched, and FlipX is toggled in the same call.
        /// </summary>
        public static void ChangeDirection(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            T2DPhysicsComponent pPhysics = ourObject.Components.FindComponent<T2DPhysicsComponent>();

            pPhysics.VelocityX = -1 * pPhysics.VelocityX;

            if (ourObject.FlipX == false)
            {
                ourObject.FlipX = true;
            }
            else if (ourObject.FlipX == true)
            {
                ourObject.FlipX = false;
            }

        }//End ChangeDirection
        #endregion

        /// <summary>
        /// Damage always lands on the first geometry's DestructibleComponent, and each ReduceHealth
        /// call names the second geometry's owner as the source. The second object's health is
        /// never changed here. Owners are reached through Geom.Owner, so both geometries must
        /// belong to Torque objects with a Physics component.
        /// </summary>
        public static bool takeDamage(Geom _geomFish, Geom _geomCat, ContactList contactList)
        {
            // Default speed threshold. The first object can replace it with its own DamageSpeed
            // when UseMyDamageSpeed is set. For example, DamageSpeed 6 makes a speed of 8 count.
            float _minSpeedDamage = 11.0f;

            #region Catch Errors

            DestructibleComponent _fDestructiblePlayer = _geomFish.Owner.Components.FindComponent<DestructibleComponent>();
            DestructibleComponent _cDestructiblePlayer = _geomCat.Owner.Components.FindComponent<DestructibleComponent>();
            if (_fDestructiblePlayer != null && _fDestructiblePlayer.UseMyDamageSpeed == true)
            {
                _minSpeedDamage = _fDestructiblePlayer.DamageSpeed;
            }

            // Impact destruction does not depend on speed. If the second object has
            // DestroyOnImpact, the first loses its full MaxHealth, and the speed checks below can
            // still add more damage in the same call.
            if (_cDestructiblePlayer != null && _fDestructiblePlayer != null)
            {
            if(_cDestructiblePlayer.DestroyOnImpact == true)
            {
          _fDestructiblePlayer.ReduceHealth(_fDestructiblePlayer.MaxHealth, _geomCat.Owner);
            }
            }//End Self Destruct Check


        // The fish's own speed is tested first. If it passes, the fish takes its own DamageDealt
        // and the other object's speed is never examined. Speeds are compared: with a threshold
        // of 11, VelocityX 12 and -12 both count.
        if ((Math.Abs(_geomFish.Owner.Physics.VelocityX) > _minSpeedDamage) | (Math.Abs(_geomFish.Owner.Physics.VelocityY) > _minSpeedDamage))
        {
            if (_fDestructiblePlayer != null)
            {
                _fDestructiblePlayer.ReduceHealth(_fDestructiblePlayer.DamageDealt, _geomCat.Owner);
            }
        }//End Velocity Check

        else if (Math.Abs(_geomCat.Owner.Physics.VelocityY) > _minSpeedDamage | (Math.Abs(_geomCat.Owner.Physics.VelocityX) > _minSpeedDamage))

        {
            // Reached only when the first object stays within the threshold on both axes and the
            // second object exceeds it on at least one. Both components must exist for any damage
            // to be dealt here.
            if (_cDestructiblePlayer != null && _fDestructiblePlayer != null)
            {
                // Multiplied damage applies when DamageMultipliedAgainst is not the type named
                // "all" and the first object matches that type. For example, DamageDealt 5 with
                // DamageMultiplier 3 removes 15 health. The non-short-circuit & means
                // TestObjectType runs even when the name is "all".
                if (_cDestructiblePlayer.DamageMultipliedAgainst.Name != "all" & _fDestructiblePlayer.Owner.TestObjectType(_cDestructiblePlayer.DamageMultipliedAgainst))
                {

                    if (_cDestructiblePlayer.DisableCollisionResponse == true)
                    {
                        // Turning off the second geometry's collision response stops it from being
                        // pushed back by this contact. Nothing in this handler turns it on again.
                        _geomCat.CollisionResponseEnabled = false;
                    }
                    //This sets up damage calculation for some multipliers:
                    _fDestructiblePlayer.ReduceHealth(_cDestructiblePlayer.DamageDealt * _cDestructiblePlayer.DamageMultiplier, _geomCat.Owner);
                }
                else
                {
                    // Every other case, including a DamageMultipliedAgainst named "all", deals the
                    // plain DamageDealt.
                    _fDestructiblePlayer.ReduceHealth(_cDestructiblePlayer.DamageDealt, _geomCat.Owner);
                }
            }//End Destructible Enemy Check
        }// End Health Transfer.
        // All paths reach this single return of true.
        return true;
        #endregion

        }//End Take Damage Function


        /// <summary>
        /// Resolve delegate handed out through KillBird. Health drops by MaxHealth + 1, for example
        /// 101 for MaxHealth 100, so the amount exceeds the whole health pool. The object is passed
        /// as its own damage source. The other object, the collision info and the material are not
        /// consulted.
        /// </summary>
        protected static void dealMaxDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, ref T2DCollisionInfo info, T2DCollisionMaterial physicsMaterial, bool handleBoth)
        {
            #region Catch Errors
            DestructibleComponent pDestructablePlayer = ourObject.Components.FindComponent<DestructibleComponent>();

            #endregion


            #region Ourselves Destroyed   

            if (pDestructablePlayer != null)
            {
                pDestructablePlayer.ReduceHealth((pDestructablePlayer.MaxHealth + 1), ourObject);
            }
            #endregion
        }//DealMaxDamage

    
        #region TorqueObject/Component Methods
        /// <summary>
        /// Because owners that are not T2DSceneObject are refused, the SceneObject cast cannot
        /// yield null once registration has succeeded.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            return true;
        }
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion
    }
}

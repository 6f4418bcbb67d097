/*
 * Gives a scene object health and reacts to damage. ReduceHealth subtracts damage, spawns a hit
 * particle effect and a hit sound that plays only on some hits, and then either runs the death
 * sequence once (effects, sound, scattered clones, destruction animation, distortion clone, camera
 * shake, score, a DeathSuperMove on any AngryBirdComponent, deletion) or, when health crosses the
 * next threshold, steps one damage level and changes the sprite's animation. _OnRegister must run
 * before damage arrives, because it creates the random generator used for clones and turns
 * MaxHealth and LevelsOfDamage into evenly spaced thresholds. CopyTo carries the configured fields
 * over when the object is cloned from a template.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Util;
using GarageGames.Torque.FarseerEngine;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class DestructibleComponent : TorqueComponent, ITickObject
    {
        #region Member Variables

        T2DSceneObject _sceneObject = null;
        //used for when the destruction is just changing the animation
        T2DAnimationData _animationDmgLevel1 = null;
        T2DAnimationData _animationDmgLevel2 = null;
        T2DAnimationData _animationDmgLevel3 = null;
        T2DAnimationData _animationDmgLevel4 = null;
        T2DAnimationData _animationDmgLevel5 = null;
        bool _animatedObject = false;


        //used when the destruction is spawning a clone
        T2DSceneObject _clonedOnDestruction = null;
        int _numberToClone;
        //allow for a second spawn of a different object
        T2DSceneObject _clonedOnDestruction2 = null;
        int _numberToClone2;

        //used for damage calculating and display
        private float _health;
        private float _maxHealth;
        private float _dmgDealt;
        private bool _destroyOnImpact = false;
        private float _damageMultiplier;
        private TorqueObjectType _damageMultipliedAgainst = TorqueObjectType.AllObjects;
        private bool _disableGeomCollisionResponse = false;
        private bool _useMyDamageSpeed = false;
        private float _damageSpeed = 0;
        private int _scorePoints;

        //used for smarter damage
        private int _levelsOfDamage;
        /// <summary>
        /// Counts down from LevelsOfDamage toward 0; the health at or below which the next damage
        /// level starts is _healthIncrements times this value.
        /// </summary>
        private int _currentDamageLevel = 0;
        /// <summary>
        /// One-based choice among AnimDmgLevel1 to AnimDmgLevel5, advanced once for every damage
        /// level reached.
        /// </summary>
        private int _currentAnimationData;
        /// <summary>
        /// MaxHealth divided by LevelsOfDamage + 1, set in _OnRegister, giving equal health bands
        /// between thresholds.
        /// </summary>
        private float _healthIncrements;

        //used for death effect
        private T2DParticleEffect _destructionEffect = null;
        private T2DAnimationData _destructionAnimation1 = null;
        private T2DAnimationData _destructionAnimation2 = null;
        private T2DSceneObject _distortionTemplate = null;
        private Vector2 _effectOffset = new Vector2();
        private Vector2 _animationOffset = new Vector2();
        private Vector2 _destructionCameraShake = new Vector2( 0.0f, 0.0f );
        private Vector2 _hitCameraShake = new Vector2( 0.0f, 0.0f );

        // clone spawn area
        float areaSizeX;
        /// <summary>
        /// These and areaSizeX hold the bounds and offsets for the clone currently being placed and
        /// are overwritten for each clone.
        /// </summary>
        float areaSizeY;
        float minAreaSizeY;
        float maxAreaSizeY;
        float minAreaSizeX;
        float maxAreaSizeX;

        //used for colliding
        private bool _dead = false;
        private T2DParticleEffect _collisionEffect = null;
        private string _collisionSound = null;
        /// <summary>
        /// _collisionCount starts equal to _collisionLoop, so the very first hit plays the
        /// collision sound.
        /// </summary>
        private int _collisionLoop = 10;
        private int _collisionCount = 10;
        private string _deathSound = null;
        /// <summary>
        /// Created in _OnRegister; CloneObjects and CloneObjects2 draw clone rotations and
        /// velocities from it.
        /// </summary>
        private Random _random = null;

        #endregion

        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        /// <summary>
        /// _OnRegister does not reset health, so the component starts with whatever Health was
        /// configured or copied, which need not equal MaxHealth.
        /// </summary>
        [TorqueXmlSchemaType( DefaultValue = "10" )]
        public float Health { get { return _health; } set { _health = value; } }

        [TorqueXmlSchemaType( DefaultValue = "10" )]
        public float MaxHealth { get { return _maxHealth; } set { _maxHealth = value; } }

        public string DeathSound { get { return _deathSound; } set { _deathSound = value; } }
        [TorqueXmlSchemaType( DefaultValue = "100" )]
        public int ScorePoints { get { return _scorePoints; } set { _scorePoints = value; } }
        [TorqueXmlSchemaType( DefaultValue = "5" )]
        public float DamageDealt { get { return _dmgDealt; } set { _dmgDealt = value; } }
        public bool DestroyOnImpact { get { return _destroyOnImpact; } set { _destroyOnImpact = value; } }
        public TorqueObjectType DamageMultipliedAgainst { get { return _damageMultipliedAgainst; } set { _damageMultipliedAgainst = value; } }
        public float DamageMultiplier { get { return _damageMultiplier; } set { _damageMultiplier = value; } }

        public bool DisableCollisionResponse { get { return _disableGeomCollisionResponse; } set { _disableGeomCollisionResponse = value; } }

        public bool UseMyDamageSpeed
        {
            get { return _useMyDamageSpeed; }
            set { _useMyDamageSpeed = value; }
        }

        public float DamageSpeed
        {
            get { return _damageSpeed; }
            set { _damageSpeed = value; }
        }

        /// <summary>
        /// Turned into thresholds only in _OnRegister, so changing it afterwards does not move the
        /// thresholds until the component is registered again.
        /// </summary>
        [TorqueXmlSchemaType( DefaultValue = "1" )]
        public int LevelsOfDamage { get { return _levelsOfDamage; } set { _levelsOfDamage = value; } }

        #region For Animaton Controller

        public bool AnimatedObject { get { return _animatedObject; } set { _animatedObject = value; } }
        public T2DAnimationData AnimDmgLevel1 { get { return _animationDmgLevel1; } set { _animationDmgLevel1 = value; } }
        public T2DAnimationData AnimDmgLevel2 { get { return _animationDmgLevel2; } set { _animationDmgLevel2 = value; } }
        public T2DAnimationData AnimDmgLevel3 { get { return _animationDmgLevel3; } set { _animationDmgLevel3 = value; } }
        public T2DAnimationData AnimDmgLevel4 { get { return _animationDmgLevel4; } set { _animationDmgLevel4 = value; } }
        public T2DAnimationData AnimDmgLevel5 { get { return _animationDmgLevel5; } set { _animationDmgLevel5 = value; } }

        public T2DSceneObject CloneOnDestruction { get { return _clonedOnDestruction; } set { _clonedOnDestruction = value; } }
        public int NumberToClone { get { return _numberToClone; } set { _numberToClone = value; } }


        public T2DSceneObject CloneOnDestruction2 { get { return _clonedOnDestruction2; } set { _clonedOnDestruction2 = value; } }
        public int NumberToClone2 { get { return _numberToClone2; } set { _numberToClone2 = value; } }

        public T2DParticleEffect DestructionEffect { get { return _destructionEffect; } set { _destructionEffect = value; } }
        public Vector2 EffectOffset { get { return _effectOffset; } set { _effectOffset = value; } }


        public T2DAnimationData DestructionAnimationTemplate { get { return _destructionAnimation1; } set { _destructionAnimation1 = value; } }

        public T2DAnimationData Destruction2AnimationTemplate { get { return _destructionAnimation2; } set { _destructionAnimation2 = value; } }
        public Vector2 AnimationOffset { get { return _animationOffset; } set { _animationOffset = value; } }

        public T2DSceneObject DistortionTemplate { get { return _distortionTemplate; } set { _distortionTemplate = value; } }

        public Vector2 HitCameraShake { get { return _hitCameraShake; } set { _hitCameraShake = value; } }
        public Vector2 DestructionCameraShake { get { return _destructionCameraShake; } set { _destructionCameraShake = value; } }

        #endregion

        #region For collision effect

        public T2DParticleEffect CollisionEffect { get { return _collisionEffect; } set { _collisionEffect = value; } }
        public string CollisionSound { get { return _collisionSound; } set { _collisionSound = value; } }

        #endregion

        #region ITickObject Members

        /// <summary>
        /// Perform any time based updating here. This method is
        /// guaranteed to be called at a fixed timestep defined by the
        /// physics engine. Do not perform interface specific updating
        /// here such as input polling, etc.
        /// </summary>
        /// <param name="move">This frames move</param>
        /// <param name="dt">Delta time in milliseconds since the last tick.</param>
        public virtual void ProcessTick( Move move, float dt )
        {
        }

        /// <summary>
        /// Perform any time based interpolation here. This method is
        /// guaranteed to be called at the same rate the display is being
        /// rendered. Use the interpolation value to calculate intermediate
        /// updates between ticks.
        /// </summary>
        /// <param name="k">Value between 0 and 1 indicating interpolation between ticks.</param>
        public virtual void InterpolateTick( float k )
        {
        }

        #endregion

        /// <summary>
        /// Copy the state of this object into the object provided.
        /// If you override this in a derived class you must be sure to call
        /// the base class method.
        /// </summary>
        /// <param name="obj">The object to copy to.</param>
        public override void CopyTo( TorqueComponent obj )
        {
            // Always call the base class!
            base.CopyTo( obj );

            // Set the properties on the destination object to the 
            // values in this object.
            DestructibleComponent destinationObject = (DestructibleComponent)obj;
            // Effects, animations and clone templates are reference types, so the copy points at
            // the same template objects rather than duplicates of them.
            destinationObject._sceneObject = _sceneObject;

            destinationObject._maxHealth = _maxHealth;
            destinationObject._health = _health;
            destinationObject._destructionEffect = _destructionEffect;
            destinationObject._destructionAnimation1 = _destructionAnimation1;
            destinationObject._destructionAnimation2 = _destructionAnimation2;
            destinationObject._distortionTemplate = _distortionTemplate;

            destinationObject._animationOffset = _animationOffset;


            destinationObject._effectOffset = _effectOffset;
            destinationObject._destructionCameraShake = _destructionCameraShake;
            destinationObject._hitCameraShake = _hitCameraShake;
            destinationObject._scorePoints = _scorePoints;

            destinationObject._dmgDealt = _dmgDealt;
            destinationObject._levelsOfDamage = _levelsOfDamage;
            // The damage level and increments copied here are recomputed by _OnRegister, along
            // with the animation step, when the copy is registered.
            destinationObject._currentDamageLevel = _currentDamageLevel;
            destinationObject._healthIncrements = _healthIncrements;

            destinationObject._animationDmgLevel1 = _animationDmgLevel1;
            destinationObject._animationDmgLevel2 = _animationDmgLevel2;
            destinationObject._animationDmgLevel3 = _animationDmgLevel3;
            destinationObject._animationDmgLevel4 = _animationDmgLevel4;
            destinationObject._animationDmgLevel5 = _animationDmgLevel5;
            destinationObject._animatedObject = _animatedObject;

            destinationObject._clonedOnDestruction = _clonedOnDestruction;
            destinationObject._numberToClone = _numberToClone;
            destinationObject._clonedOnDestruction2 = _clonedOnDestruction2;
            destinationObject._numberToClone2 = _numberToClone2;

            destinationObject.areaSizeX = areaSizeX;
            destinationObject.areaSizeY = areaSizeY;
            destinationObject.minAreaSizeY = minAreaSizeY;
            destinationObject.maxAreaSizeY = maxAreaSizeY;
            destinationObject.minAreaSizeX = minAreaSizeX;
            destinationObject.maxAreaSizeX = maxAreaSizeX;


            destinationObject._collisionEffect = _collisionEffect;
            // The dead flag is copied too, so a copy taken from a destroyed component skips its
            // own death sequence.
            destinationObject._dead = _dead;
            destinationObject._collisionSound = _collisionSound;
            destinationObject._deathSound = _deathSound;
            destinationObject._random = _random;
            destinationObject._damageMultipliedAgainst = _damageMultipliedAgainst;
            destinationObject._damageMultiplier = _damageMultiplier;
            destinationObject._disableGeomCollisionResponse = _disableGeomCollisionResponse;
            destinationObject._collisionLoop = _collisionLoop;
            destinationObject._collisionCount = _collisionCount;
            destinationObject._damageSpeed = _damageSpeed;
            destinationObject._useMyDamageSpeed = _useMyDamageSpeed;
            destinationObject._destroyOnImpact = _destroyOnImpact;
        }

        /// <summary>
        /// Called with the damage amount. Hit effects and the hit sound run on every call,
        /// including calls after death, while the death sequence is guarded by _dead so it runs
        /// only once per component.
        /// </summary>
        public void ReduceHealth( float value, TorqueObject damageSource )
        {
            // Any exception thrown inside is swallowed, so a failing step silently skips every
            // step after it; a dead object is still marked for delete by the catch.
            try
            {
                _health -= value;

                //create a particle effect for each collision
                if ( _collisionEffect != null )
                {
                    // Each hit registers a new clone of the collision effect template, placed at
                    // the owner's current position.
                    T2DParticleEffect ps = _collisionEffect.Clone() as T2DParticleEffect;
                    ps.Position = ( Owner as T2DSceneObject ).Position;
                    TorqueObjectDatabase.Instance.Register( ps );
                }

                //create a sound effect for each collison
                if ( _collisionSound != null & _collisionSound != "" )
                {
                    // With _collisionLoop at 10 the count runs 2 to 10 between plays, so the sound
                    // plays on hits 1, 10, 19 and so on, once every ninth hit after the first.
                    if ( _collisionCount == _collisionLoop )
                    {
                        _collisionCount = 1;
                        Game.Instance.EffectCue = Game.Instance.SoundGroup.PlaySound( _collisionSound );
                    }
                    _collisionCount++;
                }

                //if death -> kill me (_health <= 0)
                if ( _health <= 0 && _dead == false )
                {
                    _dead = true;
                    //spawn particles
                    if ( _destructionEffect != null )
                    {
                        T2DParticleEffect ps = _destructionEffect.Clone() as T2DParticleEffect;
                        // EffectOffset shifts the destruction effect away from the owner's centre;
                        // the hit effect above gets no offset.
                        ps.Position = ( Owner as T2DSceneObject ).Position + _effectOffset;
                        TorqueObjectDatabase.Instance.Register( ps );
                    }

                    //death sound
                    if ( _deathSound != null && _deathSound != "" )
                    {
                        Game.Instance.SoundGroup.PlaySound( _deathSound );
                    }

                    //clone objects
                    if ( _clonedOnDestruction != null )
                    {
                        // A template without an FSBodyComponent is placed but not set moving.
                        CloneObjects();
                    }
                    //clone second objects
                    if ( _clonedOnDestruction2 != null )
                    {
                        CloneObjects2();
                    }

                    //animation
                    if ( _destructionAnimation1 != null && SceneObject is T2DAnimatedSprite && _animatedObject )
                    {
                        T2DAnimatedSprite animatedSprite = SceneObject as T2DAnimatedSprite;
                        animatedSprite.PlayAnimation( _destructionAnimation1 );
                        animatedSprite.ResumeAnimation();
                    }

                    //distortion
                    if ( _distortionTemplate != null )
                    {
                        // The distortion clone is registered through the owner's manager, while
                        // the particle effects go to TorqueObjectDatabase.Instance.
                        T2DSceneObject clone = (T2DSceneObject)( _distortionTemplate.Clone() );
                        clone.Position = SceneObject.Position;
                        ( Owner as T2DSceneObject ).Manager.Register( clone );
                    }

                    //camera shake
                    //window shake
                    if ( _destructionCameraShake.LengthSquared() > 0.01 )
                    {
                        // Shakes only when the configured vector is longer than 0.1 (squared
                        // length above 0.01), so the default zero vector turns shaking off.
                        Game.Instance.Camera.StartShake( _destructionCameraShake.X, _destructionCameraShake.Y );
                    }

                    // Points count toward both the running total and the current level's score.
                    Game.Instance.GameState.PlayerTotalScore += _scorePoints;
                    Game.Instance.GameState.PlayerLevelScore += _scorePoints;

                    // Only objects that also carry an AngryBirdComponent get its DeathSuperMove on
                    // death.
                    AngryBirdComponent angryBirdComponent = SceneObject.Components.FindComponent<AngryBirdComponent>();
                    if ( angryBirdComponent != null )
                    {
                        angryBirdComponent.DeathSuperMove();
                    }

                    // Deletion is requested last, so every earlier step still reads the owner's
                    // position and components.
                    Owner.MarkForDelete = true;
                }

                    //do smart progessive damage
                else if ( _health <= _healthIncrements * _currentDamageLevel )
                {
                    //change animations
                    if ( SceneObject is T2DAnimatedSprite && _animatedObject )
                    {
                        T2DAnimatedSprite animatedSprite = SceneObject as T2DAnimatedSprite;

                        // Levels 1 and 2 also resume the animation after switching, while levels 3
                        // to 5 only call PlayAnimation. Past 5 no animation is chosen, but the
                        // counter still advances.
                        if ( _currentAnimationData == 1 )
                        {
                            if ( _animationDmgLevel1 != null )
                            {
                                animatedSprite.PlayAnimation( _animationDmgLevel1 );
                                animatedSprite.ResumeAnimation();
                            }
                        }
                        else if ( _currentAnimationData == 2 )
                        {
                            if ( _animationDmgLevel2 != null )
                            {
                                animatedSprite.PlayAnimation( _animationDmgLevel2 );
                                animatedSprite.ResumeAnimation();
                            }
                        }
                        else if ( _currentAnimationData == 3 )
                        {
                            if ( _animationDmgLevel3 != null )
                            {
                                animatedSprite.PlayAnimation( _animationDmgLevel3 );
                            }
                        }
                        else if ( _currentAnimationData == 4 )
                        {
                            if ( _animationDmgLevel4 != null )
                            {
                                animatedSprite.PlayAnimation( _animationDmgLevel4 );
                            }
                        }
                        else if ( _currentAnimationData == 5 )
                        {
                            if ( _animationDmgLevel5 != null )
                            {
                                animatedSprite.PlayAnimation( _animationDmgLevel5 );
                            }
                        }
                        _currentAnimationData += 1;
                    }
                        //fall back on old animation system
                    else if ( SceneObject is T2DAnimatedSprite )
                    {
                        // An animated sprite without the AnimatedObject flag steps one frame for
                        // each damage level instead of switching animation data.
                        T2DAnimatedSprite animatedSprite = SceneObject as T2DAnimatedSprite;
                        animatedSprite.AdvanceFrame();
                        _currentAnimationData += 1;
                    }
                    // One level is used per call: with MaxHealth 10 and LevelsOfDamage 4 the
                    // thresholds are 8, 6, 4 and 2, so one hit from 10 to 3 advances a single
                    // level, and each later hit, however small, advances one more until the
                    // threshold falls below health.
                    _currentDamageLevel -= 1;
                }

                //camera shake
                //window shake
                if ( _health > 0 && _hitCameraShake.LengthSquared() > 0.01 )
                {
                    // Skipped once health is gone, so the killing blow gets only the destruction
                    // shake.
                    Game.Instance.Camera.StartShake( _hitCameraShake.X, _hitCameraShake.Y );
                }
            }
            catch ( Exception e )
            {
                Console.WriteLine( "Got here" );
                if ( _dead )
                    Owner.MarkForDelete = true;
            }
        }

        /// <summary>
        /// Adds health and clamps it at MaxHealth; it does not clear _dead or move the damage level
        /// back, so thresholds already passed do not trigger again.
        /// </summary>
        public void IncreaseHealth( float value, TorqueObject providingSource )
        {
            _health += value;

            if ( _health >= _maxHealth )
            {
                _health = _maxHealth;
            }
        }

        /// <summary>
        /// Spawns NumberToClone copies of CloneOnDestruction scattered over the owner's area, with
        /// none for a count of zero or less. It uses _random, so it depends on _OnRegister having
        /// run.
        /// </summary>
        public void CloneObjects()
        {
            for ( int i = 0; i < _numberToClone; i++ )
            {
                T2DSceneObject clone = (T2DSceneObject)( _clonedOnDestruction.Clone() );
                TorqueObjectDatabase.Instance.Register( clone );
                // Random.Next excludes its upper bound, so rotations are whole numbers from 1 to
                // 360.
                clone.Rotation = (float)_random.Next( 1, 361);
                clone.Name = Owner.Name + "Clone" + i;

                FSBodyComponent cloneBody = clone.Components.FindComponent<FSBodyComponent>();
                // Each velocity axis is NextDouble times 20 minus 10, giving a value from -10 up
                // to but not including 10.
                if ( cloneBody != null )
                    cloneBody.LinearVelocity = new Vector2( (float)( _random.NextDouble() * Math.Abs( 20 ) - 10.0 ), (float)( _random.NextDouble() * Math.Abs( 20 ) - 10.0 ) );

                string areaShape = "Rectangle";

                if ( areaShape == "liney" )
                {
                    areaSizeY = 0.5f * TorqueUtil.GetFastRandomFloat( 0.0f, SceneObject.Size.Y);
                    if ( ( TorqueUtil.GetFastRandomInt() & 1 ) == 0 )
                    {
                        areaSizeY = -areaSizeY;
                    }
                    clone.Position = new Vector2( SceneObject.Position.X, SceneObject.Position.Y + areaSizeY );
                }

                // Takes random offsets of up to half the owner's width and height, then bits 0 and
                // 1 of one random int flip each sign independently. Example: an owner of size 40
                // by 20 at (100, 50) gives X from 80 to 120 and Y from 40 to 60.
                if ( areaShape == "Rectangle" )
                {
                    minAreaSizeX = 0;
                    maxAreaSizeX = 0.5f * SceneObject.Size.X;
                    if ( maxAreaSizeX < minAreaSizeX )
                        maxAreaSizeX = minAreaSizeX;
                    areaSizeX = TorqueUtil.GetFastRandomFloat( maxAreaSizeX );

                    minAreaSizeY = 0;
                    maxAreaSizeY = 0.5f * SceneObject.Size.Y;
                    if ( maxAreaSizeY < minAreaSizeY )
                        maxAreaSizeY = minAreaSizeY;
                    areaSizeY = TorqueUtil.GetFastRandomFloat( maxAreaSizeY );

                    // The modulo wrap back into range applies only when both offsets are below
                    // their minimums.
                    if ( areaSizeX < minAreaSizeX && areaSizeY < minAreaSizeY )
                    {
                        areaSizeX = minAreaSizeX + ( areaSizeX % Math.Abs( maxAreaSizeX - minAreaSizeX + 0.001f ) );
                    }
                    if ( areaSizeY < minAreaSizeY && areaSizeX < minAreaSizeX )
                    {
                        areaSizeY = minAreaSizeY + ( areaSizeY % Math.Abs( maxAreaSizeY - minAreaSizeY + 0.001f ) );
                    }

                    int mirrorFlags = TorqueUtil.GetFastRandomInt();

                    if ( ( mirrorFlags & 1 ) == 0 )
                    {
                        areaSizeX = -areaSizeX;
                    }
                    if ( ( mirrorFlags & 2 ) == 0 )
                    {
                        areaSizeY = -areaSizeY;
                    }
                    clone.Position = new Vector2( SceneObject.Position.X + areaSizeX, SceneObject.Position.Y + areaSizeY );
                }
            }
        }

        /// <summary>
        /// Places and moves clones of CloneOnDestruction2 the same way CloneObjects does, using
        /// NumberToClone2 and the same naming pattern.
        /// </summary>
        public void CloneObjects2()
        {
            for ( int i = 0; i < _numberToClone2; i++ )
            {
                T2DSceneObject clone = (T2DSceneObject)( _clonedOnDestruction2.Clone() );
                TorqueObjectDatabase.Instance.Register( clone );
                clone.Rotation = clone.Rotation = _random.Next( 1, 361 );
                clone.Name = Owner.Name + "Clone" + i;

                FSBodyComponent cloneBody = clone.Components.FindComponent<FSBodyComponent>();
                if ( cloneBody != null )
                    cloneBody.LinearVelocity = new Vector2( (float)( _random.NextDouble() * Math.Abs( 20 ) - 10.0 ), (float)( _random.NextDouble() * Math.Abs( 20 ) - 10.0 ) );

                string areaShape = "Rectangle";

                if ( areaShape == "liney" )
                {
                    areaSizeY = 0.5f * TorqueUtil.GetFastRandomFloat( 0.0f, SceneObject.Size.Y);
                    if ( ( TorqueUtil.GetFastRandomInt() & 1 ) == 0 )
                    {
                        areaSizeY = -areaSizeY;
                    }
                    clone.Position = new Vector2( SceneObject.Position.X, SceneObject.Position.Y + areaSizeY );
                }

                if ( areaShape == "Rectangle" )
                {
                    minAreaSizeX = 0;
                    maxAreaSizeX = 0.5f * SceneObject.Size.X;
                    if ( maxAreaSizeX < minAreaSizeX )
                        maxAreaSizeX = minAreaSizeX;
                    areaSizeX = TorqueUtil.GetFastRandomFloat( maxAreaSizeX );

                    minAreaSizeY = 0;
                    maxAreaSizeY = 0.5f * SceneObject.Size.Y;
                    if ( maxAreaSizeY < minAreaSizeY )
                        maxAreaSizeY = minAreaSizeY;
                    areaSizeY = TorqueUtil.GetFastRandomFloat( maxAreaSizeY );

                    if ( areaSizeX < minAreaSizeX && areaSizeY < minAreaSizeY )
                    {
                        areaSizeX = minAreaSizeX + ( areaSizeX % Math.Abs( maxAreaSizeX - minAreaSizeX + 0.001f ) );
                    }
                    if ( areaSizeY < minAreaSizeY && areaSizeX < minAreaSizeX )
                    {
                        areaSizeY = minAreaSizeY + ( areaSizeY % Math.Abs( maxAreaSizeY - minAreaSizeY + 0.001f ) );
                    }

                    int mirrorFlags = TorqueUtil.GetFastRandomInt();

                    if ( ( mirrorFlags & 1 ) == 0 )
                    {
                        areaSizeX = -areaSizeX;
                    }
                    if ( ( mirrorFlags & 2 ) == 0 )
                    {
                        areaSizeY = -areaSizeY;
                    }
                    clone.Position = new Vector2( SceneObject.Position.X + areaSizeX, SceneObject.Position.Y + areaSizeY );
                }
            }
        }

        #region Registration

        /// <summary>
        /// Owners that are not T2DSceneObjects are refused, since the other methods cast Owner to
        /// that type.
        /// </summary>
        protected override bool _OnRegister( TorqueObject owner )
        {
            if ( !base._OnRegister( owner ) || !( owner is T2DSceneObject ) )
            {
                return false;
            }

            //Random object used for cloning
            _random = new Random( (int)DateTime.Now.Ticks );

            // Example: MaxHealth 10 and LevelsOfDamage 1 give increments of 5 and a starting level
            // of 1, so the damage animation triggers at health 5 and death at 0; LevelsOfDamage 0
            // leaves only the death threshold.
            _healthIncrements = _maxHealth / ( _levelsOfDamage + 1 );
            _currentDamageLevel = _levelsOfDamage;
            // Animation steps start at AnimDmgLevel1 whenever the component is registered.
            _currentAnimationData = 1;

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces( TorqueObject owner )
        {
            base._RegisterInterfaces( owner );
        }

        #endregion
    }
}

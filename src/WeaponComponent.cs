using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.RenderManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
 
namespace StarterGame2D
{
    /// <summary>
    /// Component that spawns a projectile when a named event fires. Projectiles damage what they
    /// hit through the static WeaponDamage callback.
    /// </summary>
    [TorqueXmlSchemaType]
    public class WeaponComponent : TorqueComponent, ITickObject
    {
        #region Public properties
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }
        #endregion
          
        #region Private variables
 
        // What does this weapon collideWith?
        private TorqueObjectType _enemyType;
 
        /// <summary>
        /// how much damage does the weapon do?
        /// </summary>
        static int _hitPoints;
 
        /// <summary>
        /// How fast does the weapon's projectile travel?
        /// </summary>
        private float _shotSpeed;
 
        /// <summary>
        /// What is the direction the weapon's projectile travels?
        /// </summary>
        private Vector2 _direction;
 
        /// <summary>
        /// what does the weapon's projectile look like?
        /// </summary>
        private T2DSceneObject _projectileTemplate;
 
        private bool _flip;
 
        /// <summary>
        /// what event to listen to for firing. You can have multiple weapons on
        /// a bird, firing when it gets the event
        /// </summary>
        private string _fireweaponEventName;
 
        private TorqueEvent<string> _fireweaponEvent;
 
        /// <summary>
        /// object used for sounds produced by weapon
        /// </summary>
        Microsoft.Xna.Framework.Audio.WaveBank _waveBank;
        Microsoft.Xna.Framework.Audio.SoundBank _soundBank;
        /// <summary>
        /// The cue is fetched fresh on every shot, so its IsPlaying check is always against a new
        /// cue.
        /// </summary>
        Cue _shotCue;
        #endregion
 
        #region Public properties for editting
        public TorqueObjectType EnemyType
        {
            set { _enemyType = value; }
            get { return _enemyType; }
        }
 
        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int HitPoints
        {
            set { _hitPoints = value; }
            get { return _hitPoints; }
        }
 
        [TorqueXmlSchemaType(DefaultValue = "160")]
        public float ShotSpeed
        {
            get { return _shotSpeed; }
            set { _shotSpeed = value; }
        }
 
        public T2DSceneObject ProjectileTemplate
        {
            get { return _projectileTemplate; }
            set { _projectileTemplate = value; }
        }
 
        public Vector2 Direction
        {
            set
            {
                _direction = value;
            }
        }
 
        public float DirectionAngle
        {
            set
            {
                _direction = T2DVectorUtil.VectorFromAngle(value);
            }
        }
 
        public bool Flip
        {
            set
            {
             
                  _flip = value;
            }
        }
 
 
 
        /// <summary>
        /// This returns a new delegate on each get. It is meant to be assigned as a projectile's
        /// collision callback.
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate WeaponDamage
        {
            get { return new T2DOnCollisionDelegate(ApplyDamage); }
        }
        #endregion
 
        #region
        [TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
        public string FireWeaponEventName
        {
            get { return _fireweaponEventName; }
            set { _fireweaponEventName = value; }
        }
        #endregion
 
        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {
 
        }
 
        public virtual void InterpolateTick(float k)
        {
 
        }
        #endregion
 
        /// <summary>
        /// Clones the weapon's projectile template and gives it to the weapon component owner.
        /// </summary>
        public void FireWeapon()
        {
            //clone the projectile and make it a bullet...
            T2DSceneObject bullet = _projectileTemplate.Clone() as T2DSceneObject;
            // The projectile spawns at the owner's position and copies its rotation. Only _flip
            // orients it; _direction and _shotSpeed are not applied here.
            bullet.Position = SceneObject.Position + new Vector2(0.0f,  0.0f);
            bullet.Collision.CollidesWith = _enemyType;
            bullet.Rotation = SceneObject.Rotation;
            bullet.FlipX = _flip;
            // The clone only enters the scene once it is registered. Its collision mask is set
            // before that, so the first collision test already uses it.
            TorqueObjectDatabase.Instance.Register(bullet);
 
            // The wave and sound banks are loaded on the first shot and kept for later ones.
            if (_soundBank == null)
            {
                _waveBank = new WaveBank(Game.Instance.Engine.SFXDevice, @"data\sounds\Win\Wave Bank.xwb");
                _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, @"data\sounds\Win\Sound Bank.xsb");
            }
            _shotCue = _soundBank.GetCue("30_ot_6_deer_hunter_01");
            if (_shotCue.IsPlaying == false)
                _shotCue.Play();
        }
 
        public void KillWeapon()
        {
            //clone the projectile and make it a bullet...
            T2DSceneObject bullet = _projectileTemplate.Clone() as T2DSceneObject;
 
            bullet.MarkForDelete = true;
        }
        /// <summary>
        /// This static function is explicitly called when setting up this object's
        /// collision callback delegates.  It indicates who does damage to who.  In
        /// this case the weapon does damage to objects it collides with.
        /// </summary>
        public static void ApplyDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // Get their damage component (if they have one).
            DestructibleComponent dc = theirObject.Components.FindComponent<DestructibleComponent>();

            // If they have one, reduce their health by our reduce health count.
            if (dc != null)
                dc.ReduceHealth(_hitPoints, theirObject);

        }

        #region CopyTo
        /// <summary>
        /// Direction and Flip have no getters, so their fields are copied directly.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            WeaponComponent weapon = obj as WeaponComponent;

            weapon.EnemyType = EnemyType;
            weapon.HitPoints = HitPoints;
            weapon.ShotSpeed = ShotSpeed;
            weapon.ProjectileTemplate = ProjectileTemplate;
            weapon.FireWeaponEventName = FireWeaponEventName;
            weapon._direction = _direction;
            weapon._flip = _flip;
        }
        #endregion


        #region Registration and Component System Methods

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // If we are not applied to a world object return false for failure.
            if (!(owner is T2DSceneObject))
                return false;

            // Bind to the correct event.
            _fireweaponEvent = new TorqueEvent<string>(_fireweaponEventName);
            TorqueEventManager.Instance.MgrListenEvents<string>(_fireweaponEvent, FireEventHandler, null);

            return true;
        }

        protected override void _OnUnregister()
        {
            // Stop listening, so later fire events no longer reach this weapon.
            TorqueEventManager.Instance.MgrSilenceEvents<string>(_fireweaponEvent, FireEventHandler, null);
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion

        /// <summary>
        /// Called when the designated event is fired. Creates a clone of the
        /// projectile template and allows the clone to act like a projectile.
        /// </summary>
        /// <param name="eventName">the name of the event that was fired</param>
        /// <param name="ProjectileTemplateName">the weapon's ProjectiTemplateName (string data)</param>
        protected void FireEventHandler(string eventName, string ProjectileTemplateName)
        {
            // A null payload or a name that is not found keeps the current template, and a name
            // that is found replaces it for this and all later shots.
            if (ProjectileTemplateName != null)
            {
                this.ProjectileTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(ProjectileTemplateName) ?? this.ProjectileTemplate;
            }
            FireWeapon();
        }

    }
}

/*
 * Removes its animated sprite owner from the owner's manager once the sprite's animation stops,
 * checking on each tick after registration.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.Math;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// Stops after one playback of an animatedsprite animation
    /// </summary>
    [TorqueXmlSchemaType]
    class OneShotComponent : TorqueComponent, ITickObject
    {
        private T2DAnimatedSprite _sprite;

        public void ProcessTick(Move move, float elapsed)
        {

            // If no animation is playing, the owner is removed on the first tick.
            if (!_sprite.IsAnimationPlaying)
            {
                Owner.Manager.Unregister(this.Owner);
            }
        }
        public void InterpolateTick(float k)
        {

        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(Owner is T2DAnimatedSprite)) return false;
            _sprite = this.Owner as T2DAnimatedSprite;
            // Without this callback ProcessTick would never run and the owner would stay
            // registered.
            ProcessList.Instance.AddTickCallback(this.Owner, this);
            return true;
        }
    }
}

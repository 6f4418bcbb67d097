/*
 * Drives a story scroller: when the component is registered on a T2DScroller it resets the texture
 * offset to zero and starts scrolling at ScrollSpeed, then on each tick it stops either axis once
 * that axis's offset reaches EndScrollPosition. Registration fails, and no tick callback is added,
 * when the owner is not a T2DScroller. CopyTo carries both settings over so copies of the object
 * scroll the same way.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GarageGames.Torque.Platform;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class StoryScrollerComponent : TorqueComponent, ITickObject
    {

         #region Public Properties

        /// <summary>
        /// The SceneObject that we are applied to.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Scroll rate applied to the scroller when registered.
        /// </summary>
        private Vector2 _scrollSpeed;
        public Vector2 ScrollSpeed
        {
            get { return _scrollSpeed; }
            set { _scrollSpeed = value;}
        }

        private Vector2 _endScrollPosition;
        public Vector2 EndScrollPosition
        {
            get { return _endScrollPosition; }
            set { _endScrollPosition = value; }
        }

        #endregion

        #region Private Variables

        private T2DScroller _scroller;

        #endregion

        #region ITickObject Members

        public virtual void ProcessTick(Move move, float dt)
        {
            // Each axis is stopped on its own. Since registration starts the offset at 0, an end
            // value of 0 or below stops that axis on the first tick; for example, end X of 0 with
            // speed X of 0.2 never scrolls horizontally.
            if (_scroller.TextureOffsetX >= _endScrollPosition.X)
            {
                _scroller.ScrollRateX = 0f;
            }

            if (_scroller.TextureOffsetY >= _endScrollPosition.Y)
            {
                _scroller.ScrollRateY = 0f;;
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        #region Public Functions

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // The cast throws if obj is not a StoryScrollerComponent.
            StoryScrollerComponent t = (StoryScrollerComponent)obj;

            t._endScrollPosition = _endScrollPosition;
            t._scrollSpeed = _scrollSpeed;
        }

        #endregion

        #region Protected Functions

        protected override bool _OnRegister(TorqueObject owner)
        {
            // -- Make sure we get a scroller
            if (base._OnRegister(owner) == false || ((owner as T2DScroller) == null))
                return false;

            // The owner was checked above to be a T2DScroller, so _scroller is never null.
            _scroller = Owner as T2DScroller;

            // Starting from a zero offset gives the end check in ProcessTick a known starting
            // point each time the component registers.
            _scroller.TextureOffsetX = 0f;
            _scroller.TextureOffsetY = 0f;

            // The speed is applied only here, so changing ScrollSpeed after registration has no
            // effect on the running scroller.
            _scroller.ScrollRateX = _scrollSpeed.X;
            _scroller.ScrollRateY = _scrollSpeed.Y;

            // -- Register for Tick Processing
            ProcessList.Instance.AddTickCallback(Owner, this);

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

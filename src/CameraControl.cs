/*
 * Drives the game's scene camera: it mounts the camera on a scene object so it follows it,
 * detaches it, and changes zoom either from a passed value or in small steps per call. Every
 * method except ZSZoomCamera reads Game.Instance.Camera again first, and MountCamera, UnMount,
 * ZoomCamera and UnZoom skip their work when it is null. ZoomCamera and UnZoom share _lastZoom, so
 * zoom only rises through the first and falls back toward _zoomOffset through the second.
 */
using Microsoft.Xna.Framework;

using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;

namespace StarterGame2D
{
    public class CameraControl
    {

        /// <summary>
        /// These are read at construction, so the game, its camera and its game state must exist by
        /// then; _zoomOffset keeps that MaxZoom value even if it changes later.
        /// </summary>
        T2DSceneCamera _camera = Game.Instance.Camera;
        float _zoomOffset = Game.Instance.GameState.MaxZoom;
        float _zoomMultiplier = 0.5f;

        T2DSceneObject _cameraMovement = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "CameraMovement" );

        float _lastZoom;
        float _lastUnZoom;
        float _maxZ;
        bool _mounted;
        float _worldLimitMaxY;
        int i;

        public bool Mounted
        {
            get { return _mounted; }
            set { _mounted = value; }
        }
        public void MountCamera( T2DSceneObject _sceneObject )
        {
            _camera = Game.Instance.Camera;
            if ( _camera != null )
            {
                if ( _camera.IsMounted )
                    _camera.Dismount();
                
                // Dismounting and warping onto the target before mounting puts the camera on the
                // object first; rotation is zeroed and not tracked, so the view stays upright
                // while following.
                _camera.WarpToPosition( _sceneObject.Position, 0 );

                _camera.Mount( _sceneObject, string.Empty, new Vector2( 0, 0 ), 0, false );

                _camera.MountForce = 10.0f;
                _camera.UseMountForce = true;

                _camera.Rotation = 0f;
                _camera.TrackMountRotation = false;
                _mounted = true;

            }
        }

        public void ZoomCamera( float z )
        {
            _camera = Game.Instance.Camera;
            if ( _camera != null )
            {
                // Example with offset 1 and multiplier 0.5: z 2 sets zoom 2.0, then z 1 gives 1.5
                // and is ignored because it is not above 2.0.
                if ( _zoomOffset + ( _zoomMultiplier * z ) > _lastZoom )
                {
                    _camera.Zoom = ( _zoomOffset + ( _zoomMultiplier * z ) );
                    _lastZoom = _zoomOffset + ( _zoomMultiplier * z );

                    if ( z > _maxZ )
                    {
                        _maxZ = z;
                    }
                }               
            }
        }
        public void UnZoom( float z )
        {
            _camera = Game.Instance.Camera;
            if ( _camera != null )
            {
                // Example: last zoom 2, offset 1, z 1 gives 1.5; a next z of 1.2 would give 0.9,
                // below the offset, so the else branch clamps to 1 and clears _lastUnZoom.
                if ( ( ( _lastZoom - ( _zoomMultiplier * z ) ) > _zoomOffset ) & ( z > _lastUnZoom ) )
                {
                    _camera.Zoom = ( _lastZoom - ( _zoomMultiplier * z ) );
                    _lastZoom = _lastZoom - ( _zoomMultiplier * z );
                    _lastUnZoom = z;
                }
                else if ( ( _lastZoom - ( _zoomMultiplier * z ) ) < _zoomOffset )
                {
                    _camera.Zoom = ( _zoomOffset );
                    _lastZoom = _zoomOffset;
                    _lastUnZoom = 0f;
                }

                // Each call also lowers the maximum world limit Y by 10 while it is above -250,
                // with X held at 75.
                if ( Game.Instance.Camera.CameraWorldLimitMax.Y > -250 )
                {
                    _camera.CameraWorldLimitMax = new Vector2( 75f, Game.Instance.Camera.CameraWorldLimitMax.Y - 10 );
                }
            }
        }
        public void SmoothZoom()
        {
            _camera = Game.Instance.Camera;
            if ( _camera.Zoom < ( _zoomOffset + 0.2 ) )
            {
                _camera.Zoom += .005f;
            }
        }
        /// <summary>
        /// Returns false once zoom reaches the offset plus max, so callers can repeat it until
        /// then; a max of 0 means the current MaxZoom.
        /// </summary>
        public bool SmoothZoom( float max )
        {
            _camera = Game.Instance.Camera;

            if ( max == 0 )
            { max = Game.Instance.GameState.MaxZoom;  }
            if ( _camera.Zoom < ( _zoomOffset + max) )
            {
                _camera.Zoom += .001f;
            }
            else
            { return false; }
            return true;
        }

        public void SmoothUnzoom()
        {
            _camera = Game.Instance.Camera;
            if ( _camera.Zoom > _zoomOffset )
            {
                _camera.Zoom -= .005f;
            }
            _worldLimitMaxY = Game.Instance.Camera.CameraWorldLimitMax.Y;
        }

        public void UnMount()
        {
            _camera = Game.Instance.Camera;
            if ( _camera != null )
            {
                if ( _camera.IsMounted )
                    _camera.Dismount();

                _camera.UseCameraWorldLimits = true;

                _mounted = false;
            }
        }

        public void ZSZoomCamera( float z )
        {
            // Sets zoom directly without updating _lastZoom, and turns world limits off until
            // UnMount turns them back on.
            _camera.Zoom = ( Game.Instance.GameState.MaxZoom+(2*z) );
            _camera.UseCameraWorldLimits = false;
        }

    }

}

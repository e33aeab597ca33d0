using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoolEngine.Engine
{
    /// <summary>
    /// Supports the common functions of a camera.
    /// </summary>
    public class Camera : GameComponent
    {
        #region Static Members
        /// <summary>
        /// Static, so only one camera is active at a time; each constructed Camera replaces it, and
        /// the static LookAt methods act on whichever camera is held here.
        /// </summary>
        private static Camera activeCamera;
        /// <summary>
        /// Gets and sets the ActiveCamera.
        /// </summary>
        public static Camera ActiveCamera
        {
            get { return activeCamera; }
            set { activeCamera = value; }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initialises a new instance of Camera, initialises the Game property to the active
        /// game, sets the position to the origin, the looking direction to Vector3.Forward,
        /// the up direction to Vector3.Up, and the right direction to Vector3.Right. A Field
        /// of view of PI/2 radians (90 degrees), a near plane of one (1) and a far plane
        /// of 10000. This will be the active camera.
        /// </summary>
        /// <param name="game">
        /// The game that this component is linked to.
        /// </param>
        public Camera(Game game)
            : this(Vector3.Zero, Vector3.Forward, Vector3.Up, Vector3.Right,
                (float)Math.PI / 2, 1, 10000, game) { }
        /// <summary>
        /// Initialises a new instance of Camera, initialises the Game property to the active
        /// game, sets the position, forward, up and right properties to the specified values, and the field
        /// of view, near plane, and far plane to the specified values. This will be the
        /// active camera.
        /// </summary>
        /// <param name="position">
        /// The position of the camera.
        /// </param>
        /// <param name="forward">
        /// The normalised direction that the camera considers forward.
        /// </param>
        /// <param name="up">
        /// The normalised direction that the camera considered up.
        /// </param>
        /// <param name="right">
        /// The normalised direction that the camera considers right.
        /// </param>
        /// <param name="fieldOfView">
        /// The vertical field of view of the camera; assuming a 1:1 aspect ratio and a default field of
        /// view of PI/2 radians (90 degrees), the camera can see 45 degrees to either side of its
        /// forward direction, and 90 degrees to the side.
        /// </param>
        /// <param name="near">
        /// The near plane; the  smallest distance from the camera at which an object can be seen.
        /// </param>
        /// <param name="far">
        /// The far plane; the biggest distance from the camera at which an object can be seen.
        /// </param>
        /// <param name="game">
        /// The game that this component is linked to.
        /// </param>
        public Camera(Vector3 position, Vector3 forward, Vector3 up, Vector3 right,
            float fieldOfView, float near, float far, Game game)
            : base(game)
        {
            Position = position;
            Forward = forward;
            Up = up;
            Right = right;
            FieldOfView = fieldOfView;
            NearPlane = near;
            FarPlane = far;
            // The newest camera always becomes active, so constructing a second camera silently
            // redirects LookAt away from the first.
            ActiveCamera = this;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Sets the aspect ratio from the viewport and builds the matrices.
        /// </summary>
        public override void Initialize()
        {
            // Read from the viewport here rather than in the constructor because the graphics
            // device is only available once the game initialises; e.g. an 800x600 viewport gives
            // 1.333.
            AspectRatio = Game.GraphicsDevice.Viewport.AspectRatio;
            // Int32.MinValue makes the camera update before other components with a higher
            // UpdateOrder, so their Update and Draw in the same frame see this frame's matrices.
            UpdateOrder = Int32.MinValue;
            // Built once here so View, Projection and Frustum hold valid values before the first
            // Update.
            SetMatrices();
            base.Initialize();
        }

        #endregion
        #region Properties
        private float aspectRatio;
        /// <summary>
        /// Gets and sets the aspect ratio of the camera's projection matrix, taken from the viewport
        /// when initialised.
        /// </summary>
        public float AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }

        private Vector3 position;
        /// <summary>
        /// Gets and sets the position of the camera.
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        private float fieldOfView;
        /// <summary>
        /// Gets and sets the Field of view of the perspective projection matrix, defaults to PI / 2.
        /// </summary>
        public float FieldOfView
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        private Vector3 forward;
        /// <summary>
        /// Gets and sets the normalised vector that points forwards from the camera.
        /// </summary>
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        private Vector3 right;
        /// <summary>
        /// Gets and sets the normalised vector that points right from the camera,
        /// perpendicular to the Forward vector.
        /// </summary>
        public Vector3 Right
        {
            get { return right; }
            set { right = value; }
        }

        private Vector3 up;
        /// <summary>
        /// Gets and sets the normalised vector that points up perpendicular to the Forward and Right
        /// vectors.
        /// </summary>
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        private float near;
        /// <summary>
        /// Gets and sets the near plane for the perspective projection matrix.
        /// </summary>
        public float NearPlane
        {
            get { return near; }
            set { near = value; }
        }

        private float far;
        /// <summary>
        /// Gets and sets the far plane for the perspective projection matrix.
        /// </summary>
        public float FarPlane
        {
            get { return far; }
            set { far = value; }
        }

        private Matrix world;
        /// <summary>
        /// Gets the world space transformation matrix.
        /// </summary>
        public Matrix World
        {
            get { return world; }
            private set { world = value; }
        }

        private Matrix view;
        /// <summary>
        /// Gets the view space transformation matrix.
        /// </summary>
        public Matrix View
        {
            get { return view; }
            private set { view = value; }
        }

        private Matrix projection;
        /// <summary>
        /// Gets the projection space transformation matrix.
        /// </summary>
        public Matrix Projection
        {
            get { return projection; }
            private set { projection = value; }
        }

        private Matrix viewProjection;
        /// <summary>
        /// Gets the combined view and projection transformation matrices.
        /// </summary>
        public Matrix ViewProjection
        {
            get { return viewProjection; }
            private set { viewProjection = value; }
        }

        /// <summary>
        /// Starts as an identity frustum so Frustum is never null before SetMatrices runs;
        /// SetMatrices changes its Matrix in place rather than replacing the object.
        /// </summary>
        private BoundingFrustum frustum = new BoundingFrustum(Matrix.Identity);
        /// <summary>
        /// Gets a BoundingFrustum given from the bounds of the camera, used for model culling
        /// and optimisation.
        /// </summary>
        public BoundingFrustum Frustum
        {
            get { return frustum; }
            private set { frustum = value; }
        }

        private Matrix worldViewProjection;
        /// <summary>
        /// Gets the combined world, view, and projection transformation matrices.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "WorldView")]
        public Matrix WorldViewProjection
        {
            get { return worldViewProjection; }
            private set { worldViewProjection = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Calls SetMatrices, called once per frame.
        /// </summary>
        /// <param name="gameTime">
        /// A snapshot of the current game timing information.
        /// </param>
        public override void Update(GameTime gameTime)
        {
            SetMatrices();
            base.Update(gameTime);
        }
        /// <summary>
        /// Looks directly at a position specified by the 3 coordinates.
        /// </summary>
        /// <param name="x">
        /// The X coordinate to look at.
        /// </param>
        /// <param name="y">
        /// The Y coordinate to look at.
        /// </param>
        /// <param name="z">
        /// The Z coordinate to look at.
        /// </param>
        public static void LookAt(float x, float y, float z)
        {
            LookAt(new Vector3(x, y, z));
        }
        /// <summary>
        /// Looks directly at the specified position.
        /// </summary>
        /// <param name="target">
        /// The position to look at.
        /// </param>
        public static void LookAt(Vector3 target)
        {
            // If the target equals the camera position, the direction is zero and Normalize yields
            // NaN components, which then spread into Forward, Right and the view matrix.
            Vector3 direction = target - ActiveCamera.Position;
            direction.Normalize();
            ActiveCamera.Forward = direction;
            // Only Right is recomputed; Up is left unchanged, so Up stops being perpendicular to
            // Forward whenever the new direction tilts up or down. Looking straight along Up makes
            // the cross product zero.
            ActiveCamera.Right = Vector3.Cross(ActiveCamera.Forward, ActiveCamera.Up);
        }
        /// <summary>
        /// Sets the world, view, and projection matrices.
        /// </summary>
        private void SetMatrices()
        {
            World = Matrix.CreateTranslation(Position);
            // The look-at target is one unit along Forward, so only the direction of Forward
            // matters as long as it is non-zero and not parallel to Up.
            View = Matrix.CreateLookAt(Position, Position + Forward, Up);
            // Requires 0 < FieldOfView < PI and 0 < NearPlane < FarPlane, otherwise XNA throws;
            // AspectRatio is only set in Initialize, so calling this earlier uses zero.
            Projection = Matrix.CreatePerspectiveFieldOfView(FieldOfView, AspectRatio,
                NearPlane, FarPlane);
            // Row-vector convention: the view is applied first and the projection second. The
            // frustum and WorldViewProjection are both derived from this product, so it must be
            // set before them.
            ViewProjection = View * Projection;
            Frustum.Matrix = ViewProjection;
            // World is only the camera's own translation, so this matrix places things relative to
            // the camera position rather than belonging to any model.
            WorldViewProjection = World * ViewProjection;
        }
        #endregion    
    }
}

/*
 * Holds the GraphicsDevice passed in at construction. CanBeSeen ignores the frustum, null
 * included, and returns true, so a caller culling with it keeps every model.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CoolEngine.Engine
{
    public class Model
    {
        GraphicsDevice device;

        public Model( GraphicsDevice device )
        {
            this.device = device;
        }

        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void Draw( GameTime gameTime )
        {
            
        }

        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public bool CanBeSeen( BoundingFrustum frustum )
        {
            return true;
        }
    }
}

/*
 * Wraps one shared XNA SpriteBatch and GraphicsDevice in static calls. Both fields start null and
 * must be assigned before any method runs, or the call throws NullReferenceException. Drawing goes
 * Begin, then Draw calls, then End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
    static class MyGraphics
    {
        public static SpriteBatch spriteBatch = null;
        public static GraphicsDevice graphicsDevice = null;

        public static object graphicsDeviceLock = new object();

        public static void Begin(BlendState blendState)
        {
            // Deferred sorting queues sprites and draws them in call order at End, so later Draws
            // appear on top.
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState);
        }

        public static void Begin(BlendState blendState, Matrix matrix)
        {
            // The nulls keep the default sampler, depth-stencil, rasterizer and effect states. The
            // matrix transforms every sprite until End.
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState, null, null, null, null, matrix);
        }

        public static void Draw(Texture2D texture, Microsoft.Xna.Framework.Rectangle target, Color color)
        {
           spriteBatch.Draw(texture, target, color);
        }

        public static void Draw(Texture2D texture, Microsoft.Xna.Framework.Rectangle target, Microsoft.Xna.Framework.Rectangle? source, Color color)
        {
            spriteBatch.Draw(texture, target, source, color);
        }

        /// <summary>
        /// Rotation is in radians about origin, which is given in source-texture pixels.
        /// </summary>
        public static void Draw(Texture2D texture, Microsoft.Xna.Framework.Rectangle target, Microsoft.Xna.Framework.Rectangle? source, Color color, float rotation, Microsoft.Xna.Framework.Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            spriteBatch.Draw(texture, target, source, color, rotation, origin, effects, layerDepth);
        }

        public static void End()
        {
             spriteBatch.End();
        }

        public static void Clear(Color color)
        {
            graphicsDevice.Clear(color);
        }

        public static void SetRenderTarget(RenderTarget2D renderTarget)
        {
            // Passing null sends drawing back to the back buffer.
            graphicsDevice.SetRenderTarget(renderTarget);
        }
    }
}

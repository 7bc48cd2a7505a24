using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BHC_xna
{
    // The trail, scrolling down endlessly behind the play.
    public class ScrollingBackground
    {
        Texture2D texture;
        int screenHeight;
        float offset; // How far the picture has moved down, less than its height.

        public void Load(GraphicsDevice device, Texture2D backgroundTexture)
        {
            texture = backgroundTexture;
            screenHeight = device.Viewport.Height;
        }

        /// <summary>
        /// Moves the picture down by deltaY pixels, wrapping at its height.
        /// </summary>
        public void Update(float deltaY)
        {
            // The remainder keeps the offset under the picture's height: with a 600 px picture,
            // 500 plus 150 wraps to 50.
            offset = (offset + deltaY) % texture.Height;
        }

        public void Draw(SpriteBatch batch)
        {
            // The picture itself while any of it is on the screen, then a copy right above it.
            if (offset < screenHeight)
                batch.Draw(texture, new Vector2(0, offset), Color.White);
            // This copy's bottom edge sits at offset, so it fills the strip from the top of the
            // screen down to the first picture.
            batch.Draw(texture, new Vector2(0, offset - texture.Height), Color.White);
        }
    }
}

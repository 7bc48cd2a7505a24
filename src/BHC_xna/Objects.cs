using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BHC_xna
{
    // One thing in play: the wagon, its gatling, a bullet, a cactus, a boulder, gold, liquor, the train or a HUD icon.
    public class Objects
    {
        public Texture2D sprite;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 center; // Middle of the sprite, to rotate about.
        public float rotation;
        public bool alive;
        public int flag; // 0 until Game1 has set the object up.
        public float interval;
        public float timer;

        public Objects(Texture2D loadedTexture)
        {
            sprite = loadedTexture;
            // Integer division rounds down for odd sizes: a 33 by 21 sprite gets its center at
            // (16, 10).
            center = new Vector2(sprite.Width / 2, sprite.Height / 2);
        }
    }
}

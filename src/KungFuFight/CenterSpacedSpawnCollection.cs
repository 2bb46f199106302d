/*
 * Spaces spawns every 96 scaled pixels, counting from the room's StartX instead of StartSpawn.
 * Each spawn is shifted so an image of the named image's width sits centred in its 96-pixel slot.
 * The image is read only for its width, and PoolBucket is left for the caller to set.
 */
using PixelEngine;

namespace KungFuFight
{
    public class CenterSpacedSpawnCollection : SpacedSpawnCollection
    {

        public CenterSpacedSpawnCollection(string imageName)
        {
            PixImage image = PixGame.Instance.GetImage(imageName);
            // With PixelScale 2 and an image 32 wide, the shift is (192 - 32) / 2 = 80.
            StartX = (PixGame.PixelScale * 96 - image.Width) / 2;
            SpawnInterval = PixGame.PixelScale * 96;
            IgnoreStartSpawn = true;
        }

        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
        }
    }
}

/*
 * Builds a game sized to the host's screen, starts it on the host, then loops forever, pumping
 * platform system events before each host update.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;


using Color = Sce.PlayStation.Core.Graphics.Color;

using PixelEngine;

using KungFuFight;

namespace KungFuFight
{
    public class AppMain
    {
        static void Main(string[] args)
        {
			var mPSMHost =  new PSMHost();


            KungFuGame mGame = new KungFuGame(mPSMHost.ScreenWidth, mPSMHost.ScreenHeight, false, true);
            
            // start game
            mPSMHost.StartGame(mGame);

            // No condition ends this loop, so the program runs until the platform stops it.
            while (true)
            {
                SystemEvents.CheckEvents();
                mPSMHost.Update();




            }
        }
    }
}

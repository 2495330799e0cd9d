/*
 * Loads this keyboard's bundled RGB picture as an Avalonia bitmap for the virtual demo, at a
 * height the caller chooses.
 */
using Avalonia.Media.Imaging;
using BELDATIX.Commons;
using System;

namespace BELDATIX.Configurations.Keyboards
{
    public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
    {
        public Bitmap GetVirtualDemoImage(int height)
        {
            // The avares URI resolves the picture from embedded Avalonia resources, and the height
            // is passed on unchanged to the decoder.
            return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/RGB.png"), height);
        }
    }
}

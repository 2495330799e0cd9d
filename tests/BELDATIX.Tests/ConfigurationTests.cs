/*
 * Checks that the Products extension lookups return the expected configuration class for each kind
 * of device. It also checks that a product with no configuration is refused with exceptions, and
 * that particular layouts place keys, light zones and images as expected. Each test calls a lookup
 * on a Products value, then inspects the returned configuration's layouts or images for a country
 * code and SKU colour. The tests share no state, so they can run in any order.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Configurations.Keyboards;
using BELDATIX.Configurations.Microphones;
using BELDATIX.Configurations.Mouses;
using BELDATIX.Extensions;
using CommunicationHub;
using Xunit;

namespace BELDATIX.Tests;

public class ConfigurationTests
{
    [AvaloniaFact]
    public void EachKindOfDevice_FindsItsConfigurationsForItsProduct()
    {
        // One configuration class serves both the key lookup and the light lookup for this
        // keyboard, so both calls must return the same type.
        Assert.IsType<AlloyRise75Configuration>(Products.AlloyRise75.GetDeviceKeyConfiguration());
        Assert.IsType<AlloyRise75Configuration>(Products.AlloyRise75.GetDeviceLightConfiguration());

        // Mice are found through the sensor lookup, not through a key or light lookup.
        Assert.IsType<PulsefireHaste2Configuration>(Products.PulsefireHaste2.GetSensorConfiguration());

        // The DTS variant shares the Cloud III class, which takes its audio endpoint from the product.
        var headset = Assert.IsType<Cloud3Configuration>(Products.CloudIIIDTS.GetDeviceAudioConfiguration());
        // The id comes from the product passed to the class, so this catches a wrong product even
        // when the type matches.
        Assert.Equal(0x089D, headset.AudioOutputEndpointProductId);

        Assert.IsType<QuadCast2SConfiguration>(Products.QuadCast2S.GetDeviceAudioConfiguration());

        Assert.IsType<ClutchTalonConfiguration>(Products.ClutchTalon.GetDeviceCalibrationConfiguration());

        // Every product checked above must also offer a general configuration and be shown in the
        // front end; a product missing either fails here.
        foreach (var product in new[] { Products.AlloyRise75, Products.PulsefireHaste2, Products.CloudIIIDTS, Products.QuadCast2S, Products.ClutchTalon })
        {
            Assert.NotNull(product.GetGeneralConfiguration());
            Assert.True(product.IsFrontSupported());
        }
    }

    [AvaloniaFact]
    public void AProductWithoutConfiguration_IsNotShown_AndItsLookupsThrow()
    {
        // Unknown has no configuration, so it is hidden, and its lookups throw
        // NotImplementedException instead of returning null.
        Assert.False(Products.Unknown.IsFrontSupported());
        Assert.Throws<NotImplementedException>(() => Products.Unknown.GetGeneralConfiguration());
        Assert.Throws<NotImplementedException>(() => Products.Unknown.GetDeviceAudioConfiguration());
        // A model in a shared audio class that the class does not know is refused by the class itself.
        Assert.Throws<NotSupportedException>(() => new Cloud3Configuration(Products.CloudIIIWireless));
    }

    [AvaloniaFact]
    public void TheJapaneseHenkanLight_IsAddressedInTheBottomRow()
    {
        foreach (var product in new[] { Products.AlloyRise75Wireless, Products.Origins2_1800 })
        {
            // The two keyboards use different Japanese country codes, so the code is chosen per
            // product.
            var country = product == Products.AlloyRise75Wireless ? CountryCode.KEY_91_JP : CountryCode.KEY_101_JP;
            // Light layout entries carry their key in Context; OfType drops entries whose context
            // is not a LightKeyCode, and Single fails if K132 appears zero times or more than
            // once.
            var henkan = product.GetDeviceLightConfiguration().GetLightKeyLayout(country)
                .Select(e => e.Context).OfType<LightKeyCode>().Single(k => k.KeyCode == global::Common.LedKeyCode.K132);
            // Both products must place the key at the same position, X 9 and Y 5.
            Assert.Equal(new Point(9, 5), henkan.Position);
        }
    }

    [AvaloniaFact]
    public void TheNorwegianEve1800_TakesTheIsoKeyRows()
    {
        var eve = Products.Eve1800.GetDeviceKeyConfiguration();
        // Only positions and sizes are compared, key by key and in order, so the Norwegian layout
        // must share the German geometry while its labels and codes may differ.
        Assert.Equal(eve.GetKeyLayout(CountryCode.KEY_98_DE).Select(k => (k.StartPosition, k.Size)),
            eve.GetKeyLayout(CountryCode.KEY_98_NO).Select(k => (k.StartPosition, k.Size)));
    }

    [AvaloniaFact]
    public void TheOrigins2Pro65_ShowsItsSpanishLightImage()
    {
        var origins = Products.Origins2Pro65.GetDeviceLightConfiguration();
        // The Spanish image must exist and have the German image's pixel size.
        var spanish = origins.GetLightLayoutImage(CountryCode.KEY_68_ES, SKUColor.BlackBlack);
        Assert.NotNull(spanish);
        Assert.Equal(origins.GetLightLayoutImage(CountryCode.KEY_68_DE, SKUColor.BlackBlack)!.PixelSize, spanish.PixelSize);
    }

    [AvaloniaFact]
    public void TheHaste3MiceLightZone_IsTheHaste2ZoneAtTheirImagesScale()
    {
        var haste2 = Products.PulsefireHaste2.GetSensorConfiguration();
        // The Haste2 layout must have exactly one light zone, and its image width is the reference
        // for scaling.
        var zone2 = haste2.GetLightKeyLayout(CountryCode.KEY_104_US).Single();
        var width2 = haste2.GetLightLayoutImage(CountryCode.KEY_104_US, SKUColor.BlackBlack).PixelSize.Width;

        foreach (var product in new[] { Products.PulsefireHaste3, Products.PulsefireHaste3Pro, Products.PulsefireHaste3Wireless })
        {
            var config = product.GetSensorConfiguration();
            var zone = config.GetLightKeyLayout(CountryCode.KEY_104_US).Single();
            // The scale is the ratio of the image widths: an image twice as wide gives 2.0, so
            // every zone coordinate and size must double too.
            var scale = (double)config.GetLightLayoutImage(CountryCode.KEY_104_US, SKUColor.BlackBlack).PixelSize.Width / width2;
            // The third argument is an absolute tolerance of 2.0 layout units, which allows for
            // rounding in the scaled zone rectangles.
            Assert.Equal(zone2.StartPosition.X * scale, zone.StartPosition.X, 2.0);
            Assert.Equal(zone2.StartPosition.Y * scale, zone.StartPosition.Y, 2.0);
            Assert.Equal(zone2.Size.Width * scale, zone.Size.Width, 2.0);
            Assert.Equal(zone2.Size.Height * scale, zone.Size.Height, 2.0);
        }
    }
}

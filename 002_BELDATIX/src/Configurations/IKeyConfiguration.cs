/*
 * Describes a model's remappable buttons: the layout and image for each region and colour, and the
 * action types that can be assigned; ProfileIndex defaults to 0 and ResetMcu to false.
 */
using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations;
using Common.Keys;

public interface IKeyConfiguration
{
    Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor);
    ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode);
    ObservableCollection<KeyActionType> GetSupportedKeyActionTypes();
    public uint ProfileIndex => 0;      

    bool ResetMcu => false;
}

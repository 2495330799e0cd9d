/*
 * Generates images from a text prompt through an AI image service and turns them into a light
 * effect. Each base64 result is decoded twice: once into a display bitmap for the card list, and
 * once into a raw RGB byte array for the light engine. GeneralImage replaces the RGB cache and the
 * card collection under one shared lock. CreateLightEffect copies that cache under the same lock,
 * so it can run while a new generation is in progress. With transitions off, only the selected
 * image is sent with a round time of 0; with transitions on, every cached image is sent and cycled
 * using the chosen transition.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Google.FlatBuffers;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Image.Models;
using BELDATIX.IPC.Commons;
using BELDATIX.Services.AI;
using BELDATIX.Services.AI.Impls;
using LightEngine;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using Image = LightEngine.Image;
using Splat;

namespace BELDATIX.ViewModels.Effects.Software;

public partial class AIImageViewModel : SWEffectViewModelBase, IFlatBufferEffect
{
    /// <summary>
    /// メインのエフェクトタイプ
    /// </summary>
    public override EffectType EffectType => EffectType.AIImage;

    /// <summary>
    /// 最大Round時間
    /// </summary>
    public override double MaxPerRoundMillisecond => 10000;
    
    /// <summary>
    /// 最小Round時間
    /// </summary>
    public override double MinPerRoundMillisecond => 1000;
    
    #region ObservableProperty

    /// <summary>
    /// When true, every cached image is sent and played with PerRoundTime per round; when false,
    /// only the selected image is sent, with round time 0.
    /// </summary>
    [ObservableProperty] private bool _isTransitionEnabled;
    [ObservableProperty] private int _effectVibrance;
    [ObservableProperty] private string _prompt = string.Empty;
    
    [ObservableProperty] private ObservableCollection<string> _transitionList;
    /// <summary>
    /// Cast straight to ImageTransition in CreateLightEffect, so the order of TransitionList has to
    /// line up with that enum's byte values.
    /// </summary>
    [ObservableProperty] private int  _selectedTransitionIndex;
    
    [ObservableProperty] private ObservableCollection<IImageCardItem> _imageCards;
    /// <summary>
    /// Also indexes _rgbArrayCache in CreateLightEffect; cards and RGB arrays are added in the same
    /// loop, so index N picks the same image in both.
    /// </summary>
    [ObservableProperty] private int _selectedImageCardIndex;
    
    /// <summary>
    /// Reset on an empty prompt, on a null service result and after a successful generation.
    /// </summary>
    [ObservableProperty] private bool _isProcessing;

    #endregion
    
    #region Member
    
    /// <summary>
    /// Resolved from the locator by its concrete type; the null-forgiving operator assumes the
    /// registration exists.
    /// </summary>
    private readonly IAIImageServices _aiImageServices;
    
    /// <summary>
    /// 全黒画像(256x256 RGB)
    /// </summary>
    private readonly Offset<Image>[] _allBlackImage;

    #endregion
    
    public AIImageViewModel()
    {
        // IOCからのDI
        _aiImageServices = AppLocator.Current.GetService<OpenAIImageServiceImpl>()!;

        // 全黒画像のLight Byte配列
        
        var blackDatas = new byte[256 * 256 * 3];
        // The initial size of 1024 is only a starting capacity; the builder grows to hold the
        // 196,608-byte (256*256*3) zero buffer.
        var builder = new FlatBufferBuilder(1024);
        var blackDataVector = Image.CreateDataVector(builder, blackDatas);
        Image.StartImage(builder);
        Image.AddData(builder, blackDataVector);
        Image.AddWidth(builder, 256);
        Image.AddHeight(builder, 256);
        var imageOffset =  Image.EndImage(builder);
        _allBlackImage = [imageOffset];
        
        // 初期化
        TransitionList = new ObservableCollection<string>(["Left", "Right", "Up", "Down", "Fade"]);
        SelectedTransitionIndex = 0;
        ImageCards = new ObservableCollection<IImageCardItem>();

    }
    
    /// <summary>
    /// Base64文字列をSKBitmapとAvaloniaBitmapに変換
    /// </summary>
    /// <param name="base64"></param>
    /// <returns></returns>
    private async Task<(SKBitmap? skBitmap, Bitmap? avaloniaBitmap)> ParseBase64ToSKBitmapAndAvaloniaBitmap(string base64)
    {
        SKBitmap? skBitmap = null;
        Bitmap? avaloniaBitmap = null;
        
        // Any exception, such as bad base64 or undecodable image data, is swallowed; the caller
        // gets whichever bitmaps were set before the failure, possibly both null.
        try
        {
            // Decoding runs on the thread pool rather than on the caller's thread.
            await Task.Run(() =>
            {
                var bytes = Convert.FromBase64String(base64);
                using var stream = new MemoryStream(bytes);
                avaloniaBitmap = new Bitmap(stream);
                // Constructing the Avalonia Bitmap reads the stream, so it is rewound before Skia
                // decodes the same bytes.
                stream.Position = 0;
                skBitmap = SKBitmap.Decode(stream);
            });
        }
        catch (Exception)
        {
            // ignored
        }
        
        return (skBitmap, avaloniaBitmap);
    }

    [RelayCommand]
    public async Task GeneralImage()
    {
        IsProcessing = true;
        
        // A null or empty prompt returns before the cards or the cache are touched.
        if (string.IsNullOrEmpty(Prompt))
        {
            IsProcessing = false;
            return;
        }
        
        // Only the visible cards are cleared before the awaited request; the RGB cache keeps the
        // previous images, so CreateLightEffect keeps sending them until the new set replaces
        // them.
        lock (_imageCacheGuard)
        {
            ImageCards.Clear();
        }
        
        var base64Images = await _aiImageServices.GenerateImageAsync(Prompt);
        if (base64Images == null)
        {
            IsProcessing = false; 
            return;
        }
        
        var images = new List<byte[]>();
        var cards = new ObservableCollection<IImageCardItem>();
        
        // Base64の配列を画像データとImageCardの配列に変換する
        foreach (var base64Value in base64Images)
        {
            // The Skia bitmap feeds the RGB conversion and the Avalonia bitmap feeds the card.
            var (skBitmap, avaloniaBitmap) = await ParseBase64ToSKBitmapAndAvaloniaBitmap(base64Value);
            
            var bytes = LightMessageBuilder.ParseSKBitmapToRGBByteArray(skBitmap);
            images.Add(bytes);
            cards.Add(new AIImageCardItem
            {
                SourceBitmap = avaloniaBitmap,
            });
        }
        
        // Cache and cards are swapped together under the lock, so a concurrent CreateLightEffect
        // sees either the whole old list or the whole new one.
        lock (_imageCacheGuard)
        {
            _rgbArrayCache = images;
            ImageCards = cards;
        }
        
        // 先頭の画像を選択
        SelectedImageCardIndex = 0;
        
        // Called explicitly because SelectedImageCardIndex may already be 0, in which case its
        // change hook does not fire.
        RequestEditEffectMessage();
        IsProcessing = false;
    }
    
    private List<byte[]> _rgbArrayCache = [];
    /// <summary>
    /// Shared by GeneralImage and CreateLightEffect to guard _rgbArrayCache and ImageCards.
    /// </summary>
    private object _imageCacheGuard = new();
    
        
    public Offset<LightEffect> CreateLightEffect(FlatBufferBuilder builder)
    {
        var positions = LightMessageBuilder
            .ParsePositionsToVector(builder, SelectedKeys.Where(x => x.Value).Select(x => x.Key));
        
        // The player canvas size comes from all of SelectedKeys, while the positions vector above
        // uses only the keys whose value is true.
        var (width, height) = CommonUtils.GetLightEngineSize(SelectedKeys);
        
        List<byte[]> images;
        var selectedIndex = 0;
        var imageSw = Stopwatch.StartNew();
        lock (_imageCacheGuard)
        {
            if (_rgbArrayCache.Count == 0)
            {
                // With no generated images, a single black 256x256 RGB buffer is sent, so the
                // images vector is never empty.
                images = [new byte[256 * 256 * 3]];
            }
            else
            {
                // Each array is cloned so the builder works on copies taken under the lock.
                images = _rgbArrayCache.Select(array => (byte[])array.Clone()).ToList();
            }
            // Read inside the same lock so the index pairs with the cache snapshot it will index.
            selectedIndex = SelectedImageCardIndex;
        }
        
        // Every Image table and the images vector are finished before StartImagePlayer, because
        // FlatBuffers does not allow nesting the construction of one table inside another.
        VectorOffset? imagesVect = null; 
        // Example: with three cached images, transitions off and index 1, only images[1] is
        // written; with transitions on, all three are written in cache order.
        if (selectedIndex != -1 && !IsTransitionEnabled)
        {
            var singleImages = new Offset<Image>[1];
            var rgbDataVector = Image.CreateDataVector(builder, images[selectedIndex]);
            Image.StartImage(builder);
            Image.AddData(builder, rgbDataVector);
            // Width and height are fixed at 256 to match the 256*256*3 RGB buffers.
            Image.AddWidth(builder, 256);
            Image.AddHeight(builder, 256);
            var imageOffset = Image.EndImage(builder);
            singleImages[0] = imageOffset;
            
            imagesVect = ImagePlayer.CreateImagesVector(builder, singleImages);
        }
        else
        {
            var multiImages = new Offset<Image>[images.Count];
            var index = 0;
            foreach (var rgbArray in images)
            {
                var rgbDataVector = Image.CreateDataVector(builder, rgbArray);
                Image.StartImage(builder);
                Image.AddData(builder, rgbDataVector);
                Image.AddWidth(builder, 256);
                Image.AddHeight(builder, 256);
                var imageOffset = Image.EndImage(builder);
                multiImages[index] = imageOffset;
                index++;
            }
            
            imagesVect =  ImagePlayer.CreateImagesVector(builder, multiImages);
        }
        
        imageSw.Stop();
        
        // ImagePlayer start
        ImagePlayer.StartImagePlayer(builder);
        ImagePlayer.AddPositions(builder, positions);
        ImagePlayer.AddWidth(builder, width);
        ImagePlayer.AddHeight(builder, height);
        ImagePlayer.AddTransition(builder, (ImageTransition)(byte)SelectedTransitionIndex);
        // A round time of 0 goes with the single-image case, where there is nothing to cycle.
        var round = IsTransitionEnabled ? PerRoundTime : 0;
        ImagePlayer.AddPerRoundTime(builder, round);
        ImagePlayer.AddImages(builder, imagesVect.Value);
        var playerOffset = ImagePlayer.EndImagePlayer(builder);
        
        LightEffect.StartLightEffect(builder);
        // Opacity is a 0–100 percentage scaled to 0.0–1.0, so 75 becomes 0.75.
        LightEffect.AddOpacity(builder, Opacity / 100.0);
        LightEffect.AddStrategyType(builder, Strategy.ImagePlayer);
        // The strategy is a union: StrategyType tells the reader that the untyped offset points to
        // an ImagePlayer table.
        LightEffect.AddStrategy(builder, playerOffset.Value);

        return LightEffect.EndLightEffect(builder);
    }

    /// <summary>
    /// Each setting change asks for the effect to be rebuilt and resent.
    /// </summary>
    partial void OnIsTransitionEnabledChanged(bool oldValue, bool newValue) => RequestEditEffectMessage();
    partial void OnEffectVibranceChanged(int oldValue, int newValue) => RequestEditEffectMessage();
    partial void OnSelectedTransitionIndexChanged(int oldValue, int newValue) => RequestEditEffectMessage();
    partial void OnSelectedImageCardIndexChanged(int oldValue, int newValue) => RequestEditEffectMessage();
}

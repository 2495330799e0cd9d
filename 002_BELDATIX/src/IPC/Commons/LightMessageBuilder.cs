/*
 * Serializes light-engine commands into FlatBuffers byte arrays for IPC. Each Create…Buffers
 * method first writes any nested vectors or tables, then its own action table, then wraps that
 * action in a Message table that carries the baseId, the Action union tag and the action offset.
 * It finishes the buffer with Message as root and copies the written bytes out. The vector helpers
 * write into the same caller-supplied builder, which these methods never clear.
 * ParseSKBitmapToRGBByteArray is separate and flattens a bitmap into packed RGB bytes.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using Google.FlatBuffers;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Effects;
using LightEngine;
using SkiaSharp;
using Action = LightEngine.Action;
using Color = Avalonia.Media.Color;

namespace BELDATIX.IPC.Commons;

public class LightMessageBuilder
{
    /// <summary>
    /// The key-map vector is written before StartStartEngine because a FlatBufferBuilder rejects
    /// creating tables or vectors while another table is open. Moving these two lines below
    /// StartStartEngine would throw. Width and height are scalar fields and can be added inside the
    /// open table.
    /// </summary>
    public static byte[] CreateStartEngineBuffers(FlatBufferBuilder builder, ulong baseId, ushort width, ushort height, ObservableCollection<LightElement> keyLayouts)
    {
        var positionKeyCodesVector = ParsePositionKeyCodeMapToVector(builder, keyLayouts);
        var positionKeyCodes = LightEngine.StartEngine.CreatePositionKeyCodesVector(builder, positionKeyCodesVector);

        LightEngine.StartEngine.StartStartEngine(builder);
        LightEngine.StartEngine.AddWidth(builder, width);
        LightEngine.StartEngine.AddHeight(builder, height);
        LightEngine.StartEngine.AddPositionKeyCodes(builder, positionKeyCodes);

        var action = LightEngine.StartEngine.EndStartEngine(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.StartEngine);
        // The action type and the action offset together form the union, so the tag must match the
        // table that was actually built, here StartEngine.
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        // Finishing marks Message as the root, so a reader can locate it from the start of the
        // byte array.
        LightEngine.Message.FinishMessageBuffer(builder, offset);

        // The builder writes back to front, so the data occupies only the tail of DataBuffer.
        // ToSizedArray copies just that used span rather than the whole backing array.
        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    public static byte[] CreateStopEngineBuffers(FlatBufferBuilder builder, ulong baseId)
    {
        LightEngine.StopEngine.StartStopEngine(builder);

        // StopEngine has no fields, so the table is empty and the message carries only the baseId
        // and the tag.
        var action = LightEngine.StopEngine.EndStopEngine(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.StopEngine);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// lightEffect must be an offset already written into this same builder, because offsets are
    /// positions inside it. It must also have been written before this call, since this method
    /// immediately opens the InsertEffect table.
    /// </summary>
    public static byte[] CreateInsertEffectBuffers(FlatBufferBuilder builder, ulong baseId, ulong insertIndex, Offset<LightEffect> lightEffect)
    {
        LightEngine.InsertEffect.StartInsertEffect(builder);
        LightEngine.InsertEffect.AddIndex(builder, insertIndex);
        LightEngine.InsertEffect.AddLightEffect(builder, lightEffect);

        var action = LightEngine.InsertEffect.EndInsertEffect(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.InsertEffect);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }


    public static byte[] CreateClearAllEffectBuffers(FlatBufferBuilder builder, ulong baseId)
    {
        LightEngine.ClearAllEffects.StartClearAllEffects(builder);

        var action = LightEngine.ClearAllEffects.EndClearAllEffects(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.ClearAllEffects);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// A null effects list leaves the LightEffects field out of the table entirely. An empty list
    /// instead writes a zero-length vector.
    /// </summary>
    public static byte[] CreateReplaceAllEffectsBuffers(FlatBufferBuilder builder, ulong baseId, List<IFlatBufferEffect>? effects)
    {
        VectorOffset? effectsVector = null;
        if (effects != null)
        {
            // Each effect table is written first, and only then is the vector of their offsets
            // built. Both steps have to finish before StartReplaceAllEffects opens the action
            // table.
            var effectsVectors = ParseLightEffectsToVector(builder, effects);

            effectsVector = LightEngine.ReplaceAllEffects.CreateLightEffectsVector(builder, effectsVectors);
        }

        LightEngine.ReplaceAllEffects.StartReplaceAllEffects(builder);

        if (effectsVector.HasValue) LightEngine.ReplaceAllEffects.AddLightEffects(builder, effectsVector.Value);

        var action = LightEngine.ReplaceAllEffects.EndReplaceAllEffects(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.ReplaceAllEffects);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// insertIndex is sent as the index of the effect to remove.
    /// </summary>
    public static byte[] CreateRemoveEffectBuffers(FlatBufferBuilder builder, ulong baseId, ulong insertIndex)
    {
        LightEngine.RemoveEffect.StartRemoveEffect(builder);
        LightEngine.RemoveEffect.AddIndex(builder, insertIndex);

        var action = LightEngine.RemoveEffect.EndRemoveEffect(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.RemoveEffect);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// This follows the same construction as CreateInsertEffectBuffers, but it is tagged
    /// UpdateEffect, so the receiver treats the index as an existing slot.
    /// </summary>
    public static byte[] CreateUpdateEffectBuffers(FlatBufferBuilder builder, ulong baseId, ulong insertIndex, Offset<LightEffect> lightEffect)
    {
        LightEngine.UpdateEffect.StartUpdateEffect(builder);
        LightEngine.UpdateEffect.AddIndex(builder, insertIndex);
        LightEngine.UpdateEffect.AddLightEffect(builder, lightEffect);

        var action = LightEngine.UpdateEffect.EndUpdateEffect(builder);

        // Create the Message
        LightEngine.Message.StartMessage(builder);
        LightEngine.Message.AddBaseId(builder, baseId);
        LightEngine.Message.AddActionType(builder, Action.UpdateEffect);
        LightEngine.Message.AddAction(builder, action.Value);
        var offset = LightEngine.Message.EndMessage(builder);

        LightEngine.Message.FinishMessageBuffer(builder, offset);

        var messageBuffer = LightEngine.Message.GetRootAsMessage(builder.DataBuffer);
        return messageBuffer.ByteBuffer.ToSizedArray();
    }

    public static VectorOffset ParsePositionsToVector(FlatBufferBuilder builder,
        IEnumerable<LightKeyCode> selectKeys)
    {
        // Each Position struct takes 4 bytes, two ushorts, with 2-byte alignment. The structs are
        // written inline between StartVector and EndVector. The count comes from a separate
        // enumeration of selectKeys before the loop.
        builder.StartVector(4, selectKeys.Count(), 2);
        foreach (var keyCode in selectKeys)
            LightEngine.Position.CreatePosition(builder, (ushort)keyCode.Position.X, (ushort)keyCode.Position.Y);

        var positionVector = builder.EndVector();
        return positionVector;
    }

    public static VectorOffset ParseColorsToVector(FlatBufferBuilder builder,
        ObservableCollection<Color> colors)
    {
        // Each color struct is 3 bytes with 1-byte alignment, one byte each for red, green and
        // blue. The alpha channel of the Avalonia color is not written. For example, 4 colors give
        // a 12-byte vector body.
        builder.StartVector(3, colors.Count, 1);
        foreach (var color in colors)
            global::Common.Color.CreateColor(builder, color.R, color.G, color.B);

        var colorVector = builder.EndVector();
        return colorVector;
    }

    private static Offset<LightEffect>[] ParseLightEffectsToVector(FlatBufferBuilder builder,
        List<IFlatBufferEffect> effects)
    {
        // The array keeps the order of the input list. Each effect writes its own table into the
        // builder through CreateLightEffect.
        var lightEffect = new Offset<LightEffect>[effects.Count];
        for (var i = 0; i < effects.Count; i++) lightEffect[i] = effects[i].CreateLightEffect(builder);

        return lightEffect;
    }

    private static Offset<PositionKeyCodeMap>[] ParsePositionKeyCodeMapToVector(FlatBufferBuilder builder,
        ObservableCollection<LightElement> keyLayouts)
    {
        // Elements whose Context is not a LightKeyCode are skipped, so the resulting vector holds
        // one entry per key only. With 10 elements of which 8 are keys, the vector holds 8 tables.
        var lightEffect = new List<Offset<PositionKeyCodeMap>>(keyLayouts.Count);
        for (var i = 0; i < keyLayouts.Count; i++)
            if (keyLayouts[i].Context is LightKeyCode keyCode)
            {
                // Position is a struct, so it is created inline right before AddPosition while the
                // table is open. That is allowed for structs, unlike for tables or vectors.
                LightEngine.PositionKeyCodeMap.StartPositionKeyCodeMap(builder);
                LightEngine.PositionKeyCodeMap.AddKeyCode(builder, keyCode.KeyCode);
                LightEngine.PositionKeyCodeMap.AddPosition(builder,
                    LightEngine.Position.CreatePosition(builder, (ushort)keyCode.Position.X, (ushort)keyCode.Position.Y));

                lightEffect.Add(LightEngine.PositionKeyCodeMap.EndPositionKeyCodeMap(builder));
            }

        return lightEffect.ToArray();
    }

    public static byte[] ParseSKBitmapToRGBByteArray(SKBitmap skBitmap)
    {
        var width = skBitmap.Width;
        var height = skBitmap.Height;

        // The output is row-major with 3 bytes per pixel and no alpha. A 2×2 bitmap gives 12
        // bytes, and pixel (x=1, y=0) lands at bytes 3 to 5.
        var rgbArray = new byte[width * height * 3];
        var index = 0;

        for (var y = 0; y < height; y++)
        for (var x = 0; x < width; x++)
        {
            // GetPixel returns an SKColor per pixel. Only its red, green and blue components are
            // copied below.
            var pixelColor = skBitmap.GetPixel(x, y);


            rgbArray[index++] = pixelColor.Red;
            rgbArray[index++] = pixelColor.Green;
            rgbArray[index++] = pixelColor.Blue;
        }

        return rgbArray;
    }
}

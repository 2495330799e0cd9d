/*
 * Lets an effect write itself as a LightEffect table into a FlatBuffers builder, returning its
 * offset.
 */
using Google.FlatBuffers;
using LightEngine;

namespace BELDATIX.ViewModels.Effects;

public interface IFlatBufferEffect
{
    public Offset<LightEffect> CreateLightEffect(FlatBufferBuilder builder);
}

/*
 * Holds a preview's scale factor and its X and Y offset.
 */
namespace BELDATIX.Configurations;

public struct PreviewProperty
{
    public double Scale;
    public double X;
    public double Y;
}

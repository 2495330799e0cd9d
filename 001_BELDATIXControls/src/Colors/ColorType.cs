namespace BELDATIX.Controls.Colors
{
    /// <summary>
    /// How a colour setting is built from one or more colours.
    /// </summary>
    public enum ColorType
    {
        Solid,

        Dual,

        Gradient,

        Insert
    }

    /// <summary>
    /// How each swatch in a list is drawn.
    /// </summary>
    public enum SwatchListMode
    {
        /// <summary>
        /// Swatch as circle
        /// </summary>
        Circle,

        /// <summary>
        /// Swatch as bar
        /// </summary>
        Bar
    }

    /// <summary>
    /// How a multi-colour swatch shows its colours.
    /// </summary>
    public enum SwatchGradientMode
    {
        /// <summary>
        /// Pie chart
        /// </summary>
        PieChart,

        /// <summary>
        /// Gradient
        /// </summary>
        Gradient,

        /// <summary>
        /// A single colour, no blend
        /// </summary>
        None
    }
}

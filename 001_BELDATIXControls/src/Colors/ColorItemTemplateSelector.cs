using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace BELDATIX.Controls.Colors;

/// <summary>
/// Picks the add-button template for the Insert item of a palette and the swatch template for
/// every other colour.
/// </summary>
public class ColorItemTemplateSelector : IDataTemplate
{
    public IDataTemplate? SwatchTemplate { get; set; }

    public IDataTemplate? NewTemplate { get; set; }

    public Control? Build(object? param) =>
        (param is ColorItem { ColorType: ColorType.Insert } ? NewTemplate : SwatchTemplate)?.Build(param);

    public bool Match(object? data) => data is ColorItem;
}

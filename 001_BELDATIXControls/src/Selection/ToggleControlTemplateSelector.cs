using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace BELDATIX.Controls.Selection;

/// <summary>
/// This class defines how to select text and svg templates for content for a Toggle.
/// </summary>
public class ToggleControlTemplateSelector : IDataTemplate
{
    /// <summary>
    /// Must be set before Build receives plain text.
    /// </summary>
    public IDataTemplate TextTemplate { get; set; }
    public IDataTemplate IconTemplate { get; set; }

    public Control Build(object param)
    {
        if (param is string)
        {
            var iconUri = (string)param;

            // Content starting with "avares:" or ending in ".svg", in any letter case, goes to the
            // icon template; all other text, including empty strings, becomes a label.
            if (iconUri.ToLower().StartsWith("avares:") || iconUri.ToLower().EndsWith(".svg"))
            {
                return IconTemplate.Build(param);
            }
            else
            {
                return TextTemplate.Build(param);
            }
        }
        else
        {
            // Non-string content gets no control, and Match also rejects it.
            return null;
        }
    }

    public bool Match(object data)
    {
        return data is string;
    }
}

/*
 * Maps a view model to its view by naming convention. Match accepts only ObservableObject
 * instances whose type name ends in "ViewModel". Build instantiates the matching view and sets the
 * model as its DataContext.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace BELDATIX;

/// <summary>
/// Given a view model, returns the corresponding view if possible.
/// </summary>
public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data)
    {
        if (data is null)
            return null;
        
        if(!Match(data))
            return null;
        
        // Every occurrence is replaced, so "BELDATIX.ViewModels.MainViewModel" becomes
        // "BELDATIX.Views.MainView".
        var name = data.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
        {
            var control = (Control)Activator.CreateInstance(type)!;
            control.DataContext = data;
            return control;
        }
        
        // If no type has the derived name, a visible placeholder naming it is shown instead of
        // throwing.
        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data)
    {
        return data?.GetType().Name.EndsWith("ViewModel") == true && data is ObservableObject;
    }
}

/*
 * A content container whose layout comes from its markup file.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace BELDATIX.Controls.Containers;

public partial class Section : ContentControl
{
	/// <summary>
	/// Loads the paired .axaml markup when constructed.
	/// </summary>
	public Section() => InitializeComponent();
}

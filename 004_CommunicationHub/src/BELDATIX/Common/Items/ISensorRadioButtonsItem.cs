/*
 * Describes one sensor radio option; every property is read-write, so implementers hold mutable
 * state.
 */
namespace BELDATIX.Common.Items;

public interface ISensorRadioButtonsItem
{
  bool IsChecked { get; set; }

  bool IsSplit { get; set; }

  bool IsEnabled { get; set; }
  int Index { get; set; }
  int X { get; set; }
  int Y { get; set; }
  int Default { get; set; }
  string Description { get; set; }
}

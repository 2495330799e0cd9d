namespace BELDATIX.Controls.Sliders;

/// <summary>
/// None is zero, so a slider with no notch type set shows no notches.
/// </summary>
public enum SliderNotchType
{
	/// <summary>
	/// 눈금이 없는 상태.
	/// </summary>
	None = 0,

	/// <summary>
	/// 중앙에 눈금 표시.
	/// </summary>
	Center = 1,

	/// <summary>
	/// 양끝에 눈금 표시.
	/// </summary>
	Ends = 2,

	/// <summary>
	/// 전체 범위에 눈금 표시.
	/// </summary>
	All = 3,
}

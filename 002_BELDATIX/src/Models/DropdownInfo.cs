/*
 * Holds one dropdown entry: a target value paired with the text shown for it.
 */
namespace BELDATIX.Models;

public class	DropdownInfo
{
	public	object	TargetType	{ get; set; }
	public	string	DisplayName	{ get; set; } = string.Empty;
}

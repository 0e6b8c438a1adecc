/*
 * Four spreadsheet update modes, from None (0) to AddNewTerms (3).
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };
}

/*
 * Screens on which bow details can be shown: shop, inventory or showcase.
 */
namespace Cynora.ProjectZ
{
	public enum BowInfoScreenType
	{
		Shop,
		Inventory,
		ShowCase
	}
}

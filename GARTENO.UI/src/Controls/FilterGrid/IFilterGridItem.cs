/*
 * Lets a grid item report whether it matches the given filter settings.
 */
namespace GARTENO.UI.Controls.FilterGrid
{
    interface IFilterGridItem
    {
        bool MatchesFilter( FilterSettings filterSettings );
    }
}

/*
 * Declares a navigation service that extends MvvmLight's INavigationService with a parameter,
 * back-navigation control, history clearing and breadcrumb data.
 */
using GalaSoft.MvvmLight.Views;
using System.Collections.Generic;

namespace LANVETEC.Interface
{
    public interface IModernNavigator : INavigationService
    {
        object Parameter { get; }
        bool CanGoBack { get; set; }
        List<string> BreadcrumbMenuList { get; }
        string BreadcrumbText { get; }
        int Count { get; }
        void ClearHistory();
        void GetBreadcrumbMenu(string position = null);
    }
}

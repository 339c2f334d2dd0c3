using GalaSoft.MvvmLight;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// The base of the view models: MVVM Light's ViewModelBase, with its RaisePropertyChanged.
    /// </summary>
    public class BaseViewModel : ViewModelBase
    {
    }
}

using System.Collections.ObjectModel;
using System.Linq;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The loans to pick from: a snapshot of StaticModels.Vamsource taken at construction, all of
    /// them or only those of one VamType.
    /// </summary>
    public class VamSelectViewModel
    {
        public ObservableCollection<VamModel> VamModels { get; private set; }

        public VamSelectViewModel()
        {
            VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource);
        }

        public VamSelectViewModel(int type)
        {
            VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource.Where(c => c.VamType == type));
        }
    }
}

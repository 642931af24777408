namespace Galvivel.Windows.Models.Utilities { }
namespace Galvivel.Windows.Models.ApiModels.CommonRequest { }
namespace Galvivel.Windows.Models.HttpInput.CNPrescription { }

namespace Galvivel.Windows.Service.FileService { }
namespace Galvivel.Windows.Service.FileClient { }
namespace Galvivel.Windows.Service.Services { }

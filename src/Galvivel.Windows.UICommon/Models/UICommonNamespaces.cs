// 界面代码引用、但没有类型的命名空间
namespace Galvivel.Windows.UICommon.Models { }
namespace Galvivel.Windows.UICommon.builder { }
namespace Galvivel.Windows.UICommon.Enums { }
namespace Galvivel.Windows.UICommon.UIFrames.BaseForms { }
namespace Galvivel.Windows.UICommon.UIFrames.UserControls { }
namespace Galvivel.Windows.AppBusiness.OpenJs { }
namespace Galvivel.Windows.AppBusiness.WebApis { }
namespace Galvivel.Windows.Models.Http { }
namespace Galvivel.Windows.Models.Message { }
namespace Galvivel.Windows.Common.Controls { }
namespace Galvivel.Windows.Common.Helpers { }
namespace Galvivel.Windows.Broker.Protocols { }

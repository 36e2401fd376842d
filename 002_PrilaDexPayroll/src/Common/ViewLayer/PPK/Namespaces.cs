// Namespaces that the PPK views import but that hold none of the types they use.
namespace PersonalFilesApi.BusinessModel.Base { }
namespace PrilaDex.Common.ViewLayer.Controls { }
namespace PrilaDex.Common.ViewLayer.Settings { }

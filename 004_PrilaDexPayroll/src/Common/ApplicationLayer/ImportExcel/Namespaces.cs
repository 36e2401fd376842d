// Namespaces that the Excel import and custom display element files import but that hold none
// of the types they use.
namespace PrilaDex.Common.Template.Converter { }
namespace GalraRel.FinalView3.Admin.ServiceProxyWCF.Dictionaries { }

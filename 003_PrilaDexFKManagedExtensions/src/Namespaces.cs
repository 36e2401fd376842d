// Namespaces that first-commit files import but whose types none of the built files use.

namespace PrilaDex.FK.ManagedExtensions.Commands { }

// Namespaces the payer program's import files import without using any of their types.
namespace PrilaDex.Administration.Interfaces.Services { }

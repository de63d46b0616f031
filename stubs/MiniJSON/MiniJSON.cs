// MiniJSON replacement (no registry serves MiniJSON): DockingReceiver.cs imports the namespace and calls nothing
// from it, so it holds nothing.
namespace MiniJSON
{
}

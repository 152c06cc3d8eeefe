// Stands in for the PlayFab SDK's namespaces PlayFab and PlayFab.ClientModels: CloudSaveSystem.cs
// imports them and uses nothing, so each holds only a marker type that makes the namespace exist.
namespace PlayFab
{
    internal static class PlayFabNamespace { }
}

namespace PlayFab.ClientModels
{
    internal static class ClientModelsNamespace { }
}

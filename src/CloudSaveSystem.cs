/*
 * Declares an empty class with no members or state; only PlayFab namespaces are imported.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class CloudSaveSystem
{
}

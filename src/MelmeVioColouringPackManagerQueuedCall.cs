/*
 * Data holder for one deferred pack-manager request, with an ID filter that is empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MelmeVioColouringPackManagerQueuedCall 
{
    public string function;
    public ValnoNor.MelmeVio.Games.Colouring.MelmeVioColouringAssetType assetType;
    public MonoBehaviour monobehaviour;
    public string filterById = string.Empty;
    public Action<List<MelmeVioPackAsset>> callback;
}

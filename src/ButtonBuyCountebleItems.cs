using System;
using UnityEngine.Purchasing;

/// <summary>
/// A store button that sells a pack of count items.
/// </summary>
[Serializable]
public class ButtonBuyCountebleItems
{
    public IAPButton buttonBuy;
    public int count;
}

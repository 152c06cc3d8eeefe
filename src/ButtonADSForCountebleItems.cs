using System;
using UnityEngine.UI;

/// <summary>
/// A button that gives count items for watching an ad.
/// </summary>
[Serializable]
public class ButtonADSForCountebleItems
{
    public Button buttonBuy;
    public int count;
}

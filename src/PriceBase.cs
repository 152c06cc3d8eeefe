/*
 * A price: EnoughForPurchase tells whether it can be paid, and TakePaid takes it.
 */
using System;

[Serializable]
public abstract class PriceBase
{
    public abstract bool EnoughForPurchase { get; }

    public abstract void TakePaid();
}

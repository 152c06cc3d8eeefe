/// <summary>
/// Store product ids of the coin packs; the names are the ids in the store catalog.
/// </summary>
public enum IAP_Product_ID
{
    money_pack_0,
    money_pack_1,
    money_pack_2,
    money_pack_3,
    money_pack_4,
    money_pack_5,
    money_pack_0_discounted,
    money_pack_1_discounted,
    money_pack_2_discounted,
    money_pack_3_discounted,
    money_pack_5_discounted
}

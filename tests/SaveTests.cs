using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void NewPlayerStartsFromDefaultSaveAndKeepsChangesOverRestart()
    {
        Assert.Equal(0, UserSaves.instance.GetWeaponUpgrade(ID_Weapon.Gun));
        Assert.Equal(-1, UserSaves.instance.GetWeaponUpgrade(ID_Weapon.Gun2));
        int raised = 0;
        UserSaves.instance.OnMoneyChanged += () => raised++;
        UserSaves.instance.Money += 150;
        Assert.Equal(1, raised);
        Restart();
        Assert.Equal(150, UserSaves.instance.Money);
    }
}

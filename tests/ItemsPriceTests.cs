/*
 * Checks price tables in itemsPriceMenu by item index: a price of 0 means free, and the gym
 * upgrade table holds 11 levels.
 */
using Xunit;

public class ItemsPriceTests
{
    [Fact]
    public void PricesAreReadByItemNumberAndZeroIsFree()
    {
        Assert.Equal(0, itemsPriceMenu.glovePrice[0]);
        Assert.Equal(70, itemsPriceMenu.glovePrice[2]);
        Assert.Equal(70, itemsPriceMenu.tattoosPrice[0]);
        Assert.Equal(11, itemsPriceMenu.playerGymUpgradeLevel.Length);
        Assert.Equal(0, itemsPriceMenu.unlockEnemyPrice[8]);
    }
}

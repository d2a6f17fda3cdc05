/*
 * Drives the CornerCombo scene through script steps (load, click, wait) and checks three things:
 * the demo's combo state, where Player and Enemy end up, and the values Param reports for them.
 */
using UnityEngine;
using Xunit;

public class CornerComboTests : GameTest
{
    [Fact]
    public void TheDemoDrivesTheEnemyIntoTheCornerAndHitsTheCombo()
    {
        Run("load CornerCombo", "click Player Attack");
        distanceFind demo = Get<distanceFind>("Player");
        Assert.Equal(distanceFind.CornerCombo.MoveToCorner, demo.comboState);
        Run("wait 3");
        Assert.Equal(distanceFind.CornerCombo.None, demo.comboState);
        Assert.True(Vector3.Distance(Find("Enemy").transform.position, Find("Corner1").transform.position) <= 0.1f);
        Assert.Equal(0.8f, Vector3.Distance(Find("Player").transform.position, Find("Enemy").transform.position), 2);
        Assert.Equal(false, Param("Player", "AttackCombo"));
        Assert.Equal(false, Param("Enemy", "ImpactCombo"));
        Run("click Player Reset");
        Assert.Equal(Vector3.zero, Find("Player").transform.position);
        Assert.Equal(new Vector3(0f, 0f, 2f), Find("Enemy").transform.position);
    }

    [Fact]
    public void OutOfReachThePlayerKeepsRunningAndHitsNoCombo()
    {
        Run("load CornerCombo");
        // With moveToPosition set to 1 before the click, the player is still chasing after five
        // seconds. Param gives null for AttackCombo, which is never set.
        Get<distanceFind>("Player").moveToPosition = 1;
        Run("click Player Attack", "wait 5");
        Assert.Equal(distanceFind.CornerCombo.RunAfterEnemy, Get<distanceFind>("Player").comboState);
        Assert.Equal(true, Param("Player", "Run"));
        Assert.Null(Param("Player", "AttackCombo"));
    }
}

/*
 * Loads the weapon rig and checks the shooting cycle: a held trigger fires once per ShootTime, an
 * empty clip breaks the gate, and the slide gesture reloads it.
 */
using UnityEngine;
using Xunit;

public class RigTests
{
    [Fact]
    public void HeldTriggerFiresEveryShootTimeEmptyBreaksTheGateAndTheSlideReloads()
    {
        Session game = new Session();
        game.Run("load MWeaponRig", "wait 0.1");
        MWeaponBase weapon = MWeaponBase.Instance;
        Assert.True(weapon.IsSimulation);
        // AmmoValue is rounded up, and the clip starts with that many created bullets.
        int ammo = Mathf.CeilToInt(weapon.AmmoValue.GetValueForLevel());
        Assert.Equal(ammo, weapon.Clip.CreatedBullets.Count);

        // Holding for three shoot times removes three bullets.
        game.Run("mouse 640 360", "press MEventController", "wait " + weapon.ShootTime * 3);
        Assert.Equal(ammo - 3, weapon.Clip.CreatedBullets.Count);
        Assert.True(weapon.IsShooting);
        // Holding for ammo more shoot times empties the clip.
        game.Run("wait " + weapon.ShootTime * ammo);
        Assert.True(weapon.IsGateBroke);
        Assert.True(weapon.Clip.ActiveBullet == null);
        game.Run("release MEventController", "wait 0.5");
        Assert.False(weapon.IsShooting);

        // The drag at y 460 goes left by 80 px and back, which clears the gate; afterwards one
        // bullet is active and ammo − 1 remain.
        game.Run("mouse 640 460", "press MEventController", "mouse 600 460", "mouse 560 460", "mouse 640 460", "release MEventController", "wait 1");
        Assert.False(weapon.IsGateBroke || weapon.IsReloading);
        Assert.True(weapon.Clip.ActiveBullet != null);
        Assert.Equal(ammo - 1, weapon.Clip.CreatedBullets.Count);
    }
}

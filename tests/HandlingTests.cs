using UnityEngine;
using Xunit;

public class HandlingTests
{
    [Fact]
    public void RevolverCountsEachRoundOnceAndFiresNoMoreThanItHolds()
    {
        Session game = new Session();
        PlayerData.CurrentWeapon = "Revolver_01";
        game.Run("click UI Root/MainMenu/Simulation");
        Revolver revolver = (Revolver)WeaponBase.Instance;
        int shots = 0;
        revolver.OnShoot = () => shots++;
        revolver.ReloadClip();
        revolver.GateRestore();
        Assert.Equal(revolver.MaxAmmo, revolver.GetAmmo());
        for (int i = 0; i <= revolver.MaxAmmo; i++)
        {
            revolver.StartShoot();
            game.Run("wait 1");
        }
        Assert.Equal(revolver.MaxAmmo, shots);
        Assert.Equal(0, revolver.GetAmmo());
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HandlingTests
{
    // handling actions on Gun_01 in the simulation window (1280x720): press at the first point, move through the others, let go
    public static readonly string[] Slide = Handle(671, 391, 640, 391, 610, 391);
    public static readonly string[] Trigger = Handle(609, 339);
    public static readonly string[] Magazine = Handle(640, 298, 640, 260, 640, 230);

    /// <summary>
    /// Takes x,y pairs: the first pair is where the press lands, and each later pair is one drag
    /// step. An odd count throws at xy[i + 1], and a single pair, as for Trigger, presses and
    /// releases without moving.
    /// </summary>
    static string[] Handle(params int[] xy)
    {
        List<string> lines = new List<string> { "mouse " + xy[0] + " " + xy[1], "press UI Root/Simulation/Background" };
        for (int i = 2; i < xy.Length; i += 2) lines.Add("mouse " + xy[i] + " " + xy[i + 1]);
        lines.Add("release UI Root/Simulation/Background");
        return lines.ToArray();
    }

    /// <summary>
    /// WeaponBase.Instance is read only after the Simulation screen has been opened and one second
    /// has passed.
    /// </summary>
    static Session Gun01(out WeaponBase gun)
    {
        Session game = new Session();
        game.Run("click UI Root/MainMenu/Simulation", "wait 1");
        gun = WeaponBase.Instance;
        return game;
    }

    [Fact]
    public void TheSlideChambersTheTriggerShootsAndTheMagazineReloads()
    {
        WeaponBase gun;
        Session game = Gun01(out gun);
        int shots = 0;
        gun.OnShoot = () => shots++;
        // A fresh gun has nothing chambered until the slide is worked.
        Assert.True(gun.Clip.ActiveBullet == null);

        game.Run(Slide);
        game.Run("wait 1");
        Assert.True(gun.Clip.ActiveBullet != null);
        // Chambering a round by the slide does not spend one, so the count stays at MaxAmmo.
        Assert.Equal(gun.MaxAmmo, gun.GetAmmo());

        game.Run(Trigger);
        game.Run("wait 1");
        Assert.Equal(1, shots);
        Assert.Equal(gun.MaxAmmo - 1, gun.GetAmmo());

        game.Run(Magazine);
        game.Run("wait 1");
        // A reload creates exactly MaxAmmo bullets and leaves one chambered.
        Assert.Equal(gun.MaxAmmo, gun.Clip.CreatedBullets.Count);
        Assert.True(gun.Clip.ActiveBullet != null);

        // a new pull that leaves the slide and comes back starts from where the slide rests
        Transform slide = gun.transform.FindChild("Slide");
        Vector3 rest = slide.position;
        // Presses on the slide, drags far up (y 100), returns, then moves 3 px left. A pull that
        // kept the earlier offset would leave the slide more than 0.005 from rest.
        game.Run("mouse 671 391", "press UI Root/Simulation/Background", "mouse 671 100", "mouse 671 391", "mouse 668 391");
        Assert.True(Vector3.Distance(rest, slide.position) < 0.005f);
    }

    [Fact]
    public void ShotEmptyTheSlideStaysBackAndAReloadFillsToMaxAmmo()
    {
        WeaponBase gun;
        Session game = Gun01(out gun);
        game.Run(Slide);
        // After the slide, ammo is MaxAmmo, so MaxAmmo trigger pulls bring it to exactly 0 and
        // leave the slide held back.
        for (int i = 0; i < gun.MaxAmmo; i++)
        {
            game.Run(Trigger);
            game.Run("wait 1");
        }
        Assert.Equal(0, gun.GetAmmo());
        Assert.True(gun.IsGateBroked);

        game.Run(Magazine);
        game.Run("wait 1");
        Assert.Equal(gun.MaxAmmo, gun.GetAmmo());
        // A full magazine alone does not release the slide; only working the slide again clears
        // IsGateBroked.
        Assert.True(gun.IsGateBroked);

        game.Run(Slide);
        game.Run("wait 1");
        Assert.False(gun.IsGateBroked);
        Assert.True(gun.Clip.ActiveBullet != null);
    }

    [Fact]
    public void RevolverCountsEachRoundOnceAndFiresNoMoreThanItHolds()
    {
        Session game = new Session();
        // The weapon is chosen before Simulation is opened so that the revolver is the one loaded.
        PlayerData.CurrentWeapon = "Revolver_01";
        game.Run("click UI Root/MainMenu/Simulation");
        Revolver revolver = (Revolver)WeaponBase.Instance;
        int shots = 0;
        revolver.OnShoot = () => shots++;
        revolver.ReloadClip();
        revolver.GateRestore();
        Assert.Equal(revolver.MaxAmmo, revolver.GetAmmo());
        // Runs MaxAmmo + 1 pulls: the last one, on an empty cylinder, must not fire or count.
        for (int i = 0; i <= revolver.MaxAmmo; i++)
        {
            revolver.StartShoot();
            game.Run("wait 1");
        }
        Assert.Equal(revolver.MaxAmmo, shots);
        Assert.Equal(0, revolver.GetAmmo());
    }

    [Fact]
    public void TheLaserPointLandsWhereTheTurnedGunAims()
    {
        Session game = new Session();
        // The laser is bought and in use before the start, so Gun_01 comes up with it fitted.
        PlayerPrefs.SetInt("WeaponPart_Gun_01_LASER_Bought", 1);
        PlayerPrefs.SetInt("WeaponPart_Gun_01_LASER_Used", 1);
        game.Run("click UI Root/MainMenu/Simulation", "wait 1");
        GameObject.Find("WeaponPoint").transform.rotation = Quaternion.Euler(0, -30, 0);
        game.Run("wait 0.1");
        LazerController laser = Object.FindObjectsOfType<LazerController>()[0];
        Assert.True(laser.LazerPoint.activeSelf);
        // A dot product above 0.999 means the laser point is within about 2.6 degrees of the
        // laser's forward.
        Assert.True(Vector3.Dot(laser.transform.forward, (laser.LazerPoint.transform.position - laser.transform.position).normalized) > 0.999f);
    }
}

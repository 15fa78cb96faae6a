/*
 * Builds a Wallet through the game's Zenject installer, with GAME_DATA_DIR pointing at a temp
 * directory. The test checks the starting bolts, the change event, purchases, and that a second
 * wallet on the same directory reads the saved balance. Parallel runs are turned off because the
 * tests share process-wide state such as the environment variable.
 */
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WalletTests
{
    private static Wallet NewWallet(string dataDir)
    {
        // This is set before Reset and installing, so the wallet built below stores its data under
        // dataDir.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Engine.Reset();
        var container = new DiContainer();
        var installer = new GameObject("ProjectContext").AddComponent<GlobalInstaller>();
        // The installer gets this container injected before InstallBindings, so its bindings land
        // here.
        container.Inject(installer);
        installer.InstallBindings();
        return container.Resolve<Wallet>();
    }

    [Fact]
    public void BoltsStartAt350PersistAndPayAtLeastThePrice()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Wallet wallet = NewWallet(dir);
        int changes = 0;
        wallet.OnBoltsChanged += () => changes++;

        Assert.Equal(350, wallet.Bolts);
        wallet.AddBolts(50);
        Assert.Equal(1, changes);
        // 401 is more than 400, so the purchase fails and the balance stays put, while exactly 400
        // succeeds and leaves 0.
        Assert.False(wallet.BuyForBolts(401));
        Assert.Equal(400, wallet.Bolts);
        Assert.True(wallet.BuyForBolts(400));
        Assert.Equal(0, wallet.Bolts);
        wallet.AddBolts(120);

        // A new wallet on the same directory reads the saved 120, not the starting 350.
        Assert.Equal(120, NewWallet(dir).Bolts);
    }
}

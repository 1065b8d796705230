/*
 * Checks the garage scene through clicks, keys and waits on the host, with PlayerPrefs seeded
 * before 'garage' loads it. Results are read from texts, active flags, sprite alpha, the car and
 * wheel materials and saved prefs. Car buttons count from 1 while host.vehicles and
 * host.carMaterials count from 0, so SelectCar3 pairs with index 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : Session
{
    private static float Bar(int index) => Named("SpecsBars").transform.GetChild(index).localScale.x;

    /// <summary>
    /// Reads activeSelf, so an object counts as shown even while a parent is inactive.
    /// </summary>
    private static bool Shown(string name) => Named(name).activeSelf;

    [Fact]
    public void OpeningShowsEarningsCarOneAndItsSpecs()
    {
        PlayerPrefs.SetInt("TotalEarning", 1200);
        Run("garage", "wait 2");
        Assert.Equal("$ 1200", Text("totalEarning"));
        Assert.Equal(1, Pref("Vehicle1"));
        Assert.Equal(new[] { "0", "0" }, new[] { Text("EnginePrice"), Text("ArmourLevel") });
        float[] specs = { 0.4f, 0.5f, 0.3f, 0.5f };
        for (int i = 0; i < 4; i++)
        {
            // Bars grow over time, as the check right after a car is picked shows, so they are
            // read after a wait and may sit up to 0.011 above their value.
            Assert.InRange(Bar(i), specs[i], specs[i] + 0.011f);
        }
    }

    [Fact]
    public void PickingACarShowsOnlyItWithItsLockAndTurnsTheCamera()
    {
        PlayerPrefs.SetInt("TotalEarning", 8000);
        Run("garage", "wait 2", "click SelectCar2");
        // The only active objects bearing a vehicle name are two named FWD Car, so every other car
        // is hidden.
        Assert.Equal(new[] { "FWD Car", "FWD Car" }, Engine.objects.Where(o => o.activeSelf && Host.vehicleNames.Contains(o.name)).Select(o => o.name));
        Assert.Equal(0.5f, Named("SelectCar2").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, Named("SelectCar1").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Shown("lockedImage") && Shown("unlockmee"));
        // Car 2 stays locked at 8000 earnings because picking a car only shows its price; buying
        // goes through select and the unlock dialog.
        Assert.Equal("7500", Text("lockPrice"));
        Assert.True(Bar(0) < 0.2f);
        Assert.Equal((Quaternion.Euler(0, 0, 0), 22.3f), (Named("followMe").transform.rotation, PlayerPrefs.GetFloat("distanceFollow")));
        // The follow rig turns and moves in over time: the checks before this wait see its start
        // and those after see its end.
        Run("wait 3");
        Assert.InRange(Bar(2), 0.6f, 0.611f);
        Assert.Equal((Quaternion.Euler(0, 180, 0), 7f), (Named("followMe").transform.rotation, PlayerPrefs.GetFloat("distanceFollow")));
        Assert.Equal(0f, Named("selectButton").GetComponent<SpriteRenderer>().color.a);
        Run("click SelectCar1");
        Assert.False(Shown("unlockmee"));
        Assert.Equal(1f, Named("selectButton").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void FooterTabsMarkTheirTab()
    {
        string[] tabs = { "ClickCar", "ClickDisk", "ClickColor", "ClickNeon" };
        Run("garage");
        foreach (string tab in tabs)
        {
            Run("click " + tab);
            Assert.Equal(tabs.Select(t => t == tab), tabs.Select(t => Shown(t + "Mark")));
            Assert.Equal(tabs.Select(t => t == tab ? 1f : 0f), tabs.Select(t => Named(t).GetComponent<SpriteRenderer>().color.a));
        }
    }

    [Fact]
    public void DisksPaintTheWheelsAndAreSaved()
    {
        // Color32(255, 255, 255, 1) converts to white with alpha 1/255, about 0.004, and Color's
        // == compares within a summed difference of 1e-5.
        Color[] colours = { Color.red, Color.grey, Color.blue, Color.green, Color.yellow, new Color32(255, 255, 255, 1) };
        Run("garage");
        // Going from 5 down keeps the first check from passing on an unset index, which reads 0 as
        // later tests show.
        for (int i = 5; i >= 0; i--)
        {
            Run("click Disk" + i);
            Assert.Equal(colours[i], host.wheel.color);
            Assert.Equal(i, Pref("selectedDisk"));
        }
    }

    [Fact]
    public void ColoursPaintTheChosenCarAndAreSaved()
    {
        Color[] colours = { Color.red, Color.grey, Color.blue, Color.green, Color.yellow, Color.black };
        // Unlocking car 3 lets it be picked; its material is index 2, and car 1's must stay white.
        PlayerPrefs.SetInt("Vehicle3", 1);
        Run("garage", "click SelectCar3");
        for (int i = 5; i >= 0; i--)
        {
            Run("click Color" + i);
            Assert.Equal(colours[i], host.carMaterials[2].color);
            Assert.Equal(i, Pref("selectedColor"));
        }
        Assert.Equal(Color.white, host.carMaterials[0].color);
    }

    [Fact]
    public void UpgradesOfCarsOneToFourSpendEarningsAndImproveTheCar()
    {
        PlayerPrefs.SetInt("TotalEarning", 100000);
        PlayerPrefs.SetInt("Vehicle2", 1);
        PlayerPrefs.SetInt("Vehicle3", 1);
        PlayerPrefs.SetInt("Vehicle4", 1);
        Run("garage");
        for (int car = 0; car < 4; car++)
        {
            Run("click SelectCar" + (car + 1));
            string output = Run("click Engine", "click Nitrous", "click Fire", "click Armour", "click Engine", "click Nitrous", "click Fire", "click Armour");
            // Splitting on the event text gives one piece more than its count, so 8 means every
            // click was accepted.
            Assert.Equal(8, output.Split("sound upgrade").Length - 1);
            VehicleParent vehicle = host.vehicles[car].GetComponent<VehicleParent>();
            Assert.Equal((6f, 10000f, 2f, 10f), (vehicle.maxDrive, vehicle.nitrous, vehicle.bulletDamge, host.vehicles[car].GetComponent<Damage>().health));
            Assert.Equal(new[] { "2000", "2000", "2000", "2000", "2", "2", "2", "2" }, new[] { "EnginePrice", "NitrousPrice", "FirePrice", "ArmourPrice", "EngineLevel", "NitrousLevel", "FireLevel", "ArmourLevel" }.Select(Text));
        }
        // Each car's eight clicks cost 4000 in all, so four cars take 16000 from the 100000.
        Assert.Equal(100000 - 4 * 4000, Pref("TotalEarning"));
    }

    [Fact]
    public void UpgradesAreRefusedWhenTheMoneyIsShortOrAtLevelTen()
    {
        PlayerPrefs.SetInt("TotalEarning", 4999);
        PlayerPrefs.SetInt("EngineCost1", 5000);
        PlayerPrefs.SetInt("LevelNitrous1", 10);
        // The engine costs 5000 against 4999 earned and nitrous is already at level 10, so both
        // clicks are refused and nothing is spent.
        Assert.Contains("sound error", Run("garage", "click Engine"));
        Assert.Contains("sound error", Run("click Nitrous"));
        Assert.Equal((4999, 0, 10), (Pref("TotalEarning"), Pref("LevelEngine1"), Pref("LevelNitrous1")));
        Assert.Equal(("5000", "Max"), (Text("EnginePrice"), Text("NitrousPrice")));
    }

    [Fact]
    public void SelectSavesAnUnlockedCarOrOffersALockedOne()
    {
        ControlScript control = host.globalcontrol.GetComponent<ControlScript>();
        // Clearing the control's first vehicle lets the check below show that select put car 1's
        // object back into it.
        control.vehicles[0] = null;
        host.carMaterials[0].color = Color.green;
        host.wheel.color = Color.yellow;
        // Select reads the current paint back into indices: green is 3 in the colour list and
        // yellow 4 in the disk list, so those are saved.
        Run("garage", "click selectButton");
        Assert.True(Shown("loading"));
        Assert.Equal((0, 3, 4), (Pref("Vehicle"), Pref("selectedColor"), Pref("selectedDisk")));
        Assert.Same(host.vehicles[0], control.vehicles[0]);
        Assert.DoesNotContain("level", Run("wait 1.9"));
        Assert.Contains("level LevelSelection", Run("wait 0.2"));

        host = new Host();
        PlayerPrefs.SetInt("TotalEarning", 7499);
        // Car 2 costs 7500, so 7499 opens the cash dialog; with one more unit of earnings and that
        // dialog closed, select opens the unlock dialog.
        Run("garage", "click SelectCar2", "click selectButton");
        Assert.True(Shown("cashDialog") && !Shown("unlockDialog") && !Shown("loading"));
        PlayerPrefs.SetInt("TotalEarning", 7500);
        Run("click cashDialogButton", "click selectButton");
        Assert.True(Shown("unlockDialog"));
    }

    [Fact]
    public void DialogsCloseOrUnlockTheCar()
    {
        PlayerPrefs.SetInt("TotalEarning", 20000);
        Run("garage", "click SelectCar3", "click selectButton", "click unlockDialogNoButton");
        Assert.False(Shown("unlockDialog"));
        Assert.Equal((0, 20000), (Pref("Vehicle3"), Pref("TotalEarning")));
        // Yes takes car 3's price of 15000 from the 20000 and unlocks it; car 4's cash dialog
        // button then closes that dialog.
        Run("click selectButton", "click unlockDialogYesButton");
        Assert.False(Shown("unlockDialog") || Shown("lockedImage"));
        Assert.Equal((1, 5000), (Pref("Vehicle3"), Pref("TotalEarning")));
        Run("click SelectCar4", "click selectButton", "click cashDialogButton");
        Assert.False(Shown("cashDialog"));
    }

    [Fact]
    public void BackOrEscapeLeavesForTheMainMenu()
    {
        foreach (string command in new[] { "click BACK-01", "key Escape" })
        {
            // Each command gets a new Host, and both leave through the loading screen to Main
            // within 2.1 seconds.
            host = new Host();
            Run("garage", command);
            Assert.True(Shown("loading"));
            Assert.Contains("level Main", Run("wait 2.1"));
        }
    }

    [Fact]
    public void CaptureSwitchAndSpecsButtons()
    {
        Run("garage");
        Assert.Equal("sound camera\n", Run("click capture"));
        // On Android capture also writes ./scr.png; on the default platform it plays only the
        // camera sound.
        Application.platform = RuntimePlatform.Android;
        Assert.Contains("screenshot ./scr.png", Run("click capture"));
        // Application.platform is static, so it is set back before the following steps and tests.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Run("click switchtocapture");
        Assert.True(!Shown("specsMode") && Shown("captureMode"));
        Run("click switchtocapture");
        Assert.True(Shown("specsMode") && !Shown("captureMode"));
        Assert.Contains("animation carSpecsAnimation\n", Run("click hideSpecs"));
        Assert.True(!Shown("hideSpecs") && Shown("showSpecs"));
        Assert.Contains("animation carSpecsAnimation 1", Run("click showSpecs"));
        Assert.True(Shown("hideSpecs") && !Shown("showSpecs"));
    }
}

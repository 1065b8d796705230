/*
 * Checks ControlScript by driving the race scene with the host's typed commands, then reading
 * scene objects, its static fields, Time and PlayerPrefs. Menu buttons are pressed by the label
 * they show, which names the current setting, so a press flips it; a second start in one test
 * needs a new Host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests : Session
{
    private static ControlScript Control => Named("globalcontrol(Clone)").GetComponent<ControlScript>();

    // The spawner on its own: the race's GameController stays off and the menu waits for a press.
    private void Spawner()
    {
        PlayerPrefs.SetInt("Vehicle", -1);
        Run("race normal");
        Named("GameController").SetActive(false);
    }

    [Fact]
    public void TheSavedVehicleSpawnsWithCameraAndHud()
    {
        PlayerPrefs.SetInt("Vehicle", 4);
        Run("race normal", "wait 0.04");
        GameObject car = Player;
        Assert.Equal("4WD Truck(Clone)", car.name);
        Assert.Equal(Named("SpawnPoint").transform.position, car.transform.position);
        Assert.Equal((true, 0), (car.GetComponent<VehicleParent>().autoShift, car.GetComponent<VehicleParent>().boostType));
        Assert.Same(Named("SpawnPoint").transform, ControlScript.spawnPoint);
        Assert.Same(Named("MainCamera").transform, ControlScript.cam);
        Assert.Equal(("Restart", 100, 20f, 1f), (ControlScript.restartButtonStatic, ControlScript.tireMarkLength, ControlScript.delta, ControlScript.fixedDelta));
        // The camera's offset from the car is taken before driving and compared after, so
        // CameraScript must keep it through the move.
        Vector3 behind = Named("MainCamera").transform.position - car.transform.position;
        Run("wait 4", "drive 51 1");
        // The reading fits a speed of 51 units a second: 51 × 2.23694 truncates to 114 MPH, and 51
        // × 3.6 to the 183 KPH below.
        Assert.Equal("114 MPH", Text("HUD"));
        Run("wait 0.02");
        Assert.Equal(behind, Named("MainCamera").transform.position - car.transform.position);

        host = new Host();
        // Pressing 'Units: Imperial' switches to metric, so the same drive reads KPH.
        Run("race normal", "gui Units: Imperial", "wait 4", "drive 51 1");
        Assert.Equal("183 KPH", Text("HUD"));
    }

    [Fact]
    public void TheMenuTogglesShiftBoostQualityAndUnits()
    {
        Spawner();
        Run("gui Auto Shift : On", "gui Boost Type: 0", "gui Quality: High", "gui Units: Imperial");
        // The next frame's GUI output shows each label flipped, with boost type stepping from 0 to
        // 1.
        Assert.Contains("[Auto Shift : Off] | [Boost Type: 1] | [Quality: Low] | [Units: Metric]", Run("wait 0.02"));
        // Quality is pressed once more before the FWD Car button spawns the car, which takes the
        // menu's shift and boost choices.
        Run("gui Quality: Low", "gui FWD Car");
        VehicleParent vehicle = Player.GetComponent<VehicleParent>();
        Assert.Equal(("FWD Car(Clone)", false, 1), (Player.name, vehicle.autoShift, vehicle.boostType));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(ControlScript.metricUnits);
    }

    [Fact]
    public void BoostTypesTwoToFourRaiseBurnRateAndPowerAndFourWrapsToZero()
    {
        (float, float)[] boosts = { (0f, 0f), (0f, 0f), (5f, 0.8f), (3f, 0f), (3f, 2f), (0f, 0f) };
        // Pressing from 0 to type−1 leaves the type at type mod 5: five presses wrap to 0 with
        // burn rate and power 0, while type 2 gives 5 and 0.8.
        for (int type = 2; type <= 5; type++)
        {
            host = new Host();
            Spawner();
            for (int press = 0; press < type; press++)
            {
                Run("gui Boost Type: " + press);
            }
            Run("gui Bike");
            VehicleParent vehicle = Player.GetComponent<VehicleParent>();
            Assert.Equal((type % 5, boosts[type]), (vehicle.boostType, (vehicle.boostBurnRate, vehicle.boostPower)));
        }
    }

    [Fact]
    public void TheTimeScaleSliderSetsTimeScaleAndFixedStep()
    {
        Assert.Contains("slider 0.5", Run("race normal", "slide 0.5"));
        Assert.Equal((0.5f, 0.005f), (Time.timeScale, Time.fixedDeltaTime));
    }

    [Fact]
    public void RestartReloadsTheLevel()
    {
        Run("race normal", "slide 0.5", "wait 1");
        // The output before the first GUI line holds only the level load, so Restart reloads Race
        // before any other event is printed.
        Assert.Equal("level Race\n", Run("key Restart").Split("gui")[0]);
        Assert.Equal((1f, "Race"), (Time.timeScale, Engine.level));
        Assert.Null(Player);
    }

    [Fact]
    public void AFallenVehicleIsPutBackAtTheSpawnPoint()
    {
        Run("race normal", "wait 0.04");
        // A height of -301 with a falling velocity counts as fallen; one frame later the car is
        // back at the spawn point with zero velocity.
        Player.transform.position = new Vector3(5f, -301f, 5f);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0f, -9f, 0f);
        Run("wait 0.02");
        Assert.Equal((Named("SpawnPoint").transform.position, Vector3.zero), (Player.transform.position, Player.GetComponent<Rigidbody>().velocity));
    }

    [Fact]
    public void WithoutTheMenuTheHudComesOnWhenTheCameraHasATarget()
    {
        Run("race normal");
        Control.noMenu = true;
        Run("wait 0.1");
        Assert.False(Named("HUD").activeSelf);
        ControlScript.camScript.target = Named("SpawnPoint").transform;
        Run("wait 0.02");
        Assert.True(Named("HUD").activeSelf);
        Assert.Same(ControlScript.camScript.target, Named("HUD").GetComponent<HUDScript>().target);
    }
}
